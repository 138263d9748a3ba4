/*
 * Strips source-control bindings from Visual Studio solution and C++ project files under a
 * directory tree, or puts the files back from backups. With one argument, Main asks
 * GetProjectsAndSolutionsList for every .sln, .vcxproj and .vcproj below the path, then edits each
 * one by its extension. Before any file is rewritten it is copied beside itself with a ".pvsbak"
 * suffix. With two arguments, the "\restore" mode copies each such backup over the file it came
 * from. The exit code is 0 when a mode finishes, 1 when an exception escapes the per-file
 * handling, and 2 for a wrong argument count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;

namespace BelraVex.TFSRipper
{
    class Program
    {
        static int Main(string[] args)
        {
            try
            {
                if (1 == args.Length)
                {
                    // Surrounding double quotes are trimmed from the path, so an argument of
                    // "C:\Code" with its quotes becomes C:\Code; a missing directory throws later
                    // and ends in exit code 1.
                    DirectoryInfo dirInfo = new DirectoryInfo(args[0].Trim(new char[] { '"' }));
                    List<FileInfo> PrjSlnList = new List<FileInfo>();
                    Console.WriteLine("Searching in: " + dirInfo.FullName);
                    GetProjectsAndSolutionsList(dirInfo, ref PrjSlnList);
                    foreach (FileInfo fileinfo in PrjSlnList)
                    {
                        // Any failure here skips only the current file and prints a message; the
                        // remaining files are still processed.
                        try
                        {
                            if (fileinfo.Extension.Equals(".sln", StringComparison.InvariantCultureIgnoreCase))
                            {
                                string content = File.ReadAllText(fileinfo.FullName);
                                // The lazy .+? with Singleline stops at the first EndGlobalSection
                                // after the version-control header, even across line breaks, so
                                // only that one section is matched.
                                string strRegex = @"(GlobalSection\(TeamFoundationVersionControl\)){1}(.+?EndGlobalSection){1}";
                                Regex myRegex = new Regex(strRegex, RegexOptions.Singleline);
                                string m = myRegex.Match(content).ToString();
                                if (!string.IsNullOrEmpty(m))
                                {
                                    // Clears the read-only flag and other attributes so the
                                    // rewrite can succeed.
                                    File.SetAttributes(fileinfo.FullName, FileAttributes.Normal);
                                    // The backup is made only when something will change and
                                    // overwrites any earlier backup of the same file.
                                    File.Copy(fileinfo.FullName, fileinfo.FullName + ".pvsbak", true);
                                    // Replacing with null deletes every occurrence of the matched
                                    // text; the lines around it are kept.
                                    content = content.Replace(m, null);
                                    File.WriteAllText(fileinfo.FullName, content, System.Text.Encoding.UTF8);
                                    Console.WriteLine("Removed SCC from file: " + fileinfo.FullName);
                                }
                            }
                            else if (fileinfo.Extension.Equals(".vcxproj", StringComparison.InvariantCultureIgnoreCase))
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(fileinfo.FullName);
                                bool toSave = false;
                                // Only PropertyGroup elements that are direct children of the root
                                // are searched; deeper elements are not.
                                foreach (XmlNode node in doc.DocumentElement.ChildNodes)
                                {
                                    if (node.Name.Equals("PropertyGroup", StringComparison.InvariantCultureIgnoreCase) && node.HasChildNodes)
                                    {
                                        string name;
                                        XmlNode group_node;
                                        // HasChildNodes above ensures FirstChild is not null here.
                                        XmlNode next_node = node.FirstChild;
                                        do
                                        {
                                            group_node = next_node;
                                            // The sibling is read before any removal, because a
                                            // removed node no longer links to its old siblings and
                                            // the walk would stop early.
                                            next_node = group_node.NextSibling;
                                            name = group_node.Name;
                                            if(name.Equals("SccProjectName", StringComparison.InvariantCultureIgnoreCase) ||
                                                name.Equals("SccAuxPath", StringComparison.InvariantCultureIgnoreCase) ||
                                                name.Equals("SccLocalPath", StringComparison.InvariantCultureIgnoreCase) ||
                                                name.Equals("SccProvider", StringComparison.InvariantCultureIgnoreCase))
                                            {
                                                node.RemoveChild(group_node);
                                                toSave = true;
                                            }
                                        } while (next_node != null);
                                    }
                                }
                                // The file is saved only if at least one of the four elements was
                                // removed, so files with no bindings stay untouched and get no
                                // backup.
                                if (toSave)
                                {
                                    File.SetAttributes(fileinfo.FullName, FileAttributes.Normal);
                                    File.Copy(fileinfo.FullName, fileinfo.FullName + ".pvsbak", true);
                                    doc.Save(fileinfo.FullName);
                                    Console.WriteLine("Removed SCC from file: " + fileinfo.FullName);
                                }
                            }
                            else if (fileinfo.Extension.Equals(".vcproj", StringComparison.InvariantCultureIgnoreCase))
                            {
                                XmlDocument doc = new XmlDocument();
                                doc.Load(fileinfo.FullName);
                                bool toSave = false;
                                // This scan only decides whether a save is needed and stops at the
                                // first matching attribute on the root element.
                                foreach (XmlAttribute att in doc.DocumentElement.Attributes)
                                {
                                    string name = att.Name;
                                    if (name.Equals("SccProjectName", StringComparison.InvariantCultureIgnoreCase) ||
                                        name.Equals("SccAuxPath", StringComparison.InvariantCultureIgnoreCase) ||
                                        name.Equals("SccLocalPath", StringComparison.InvariantCultureIgnoreCase) ||
                                        name.Equals("SccProvider", StringComparison.InvariantCultureIgnoreCase))
                                    {
                                        toSave = true;
                                        break;
                                    }
                                }
                                if (toSave)
                                {
                                    // All four names are removed whichever one was found; removing
                                    // a name that is absent does nothing.
                                    doc.DocumentElement.RemoveAttribute("SccProjectName");
                                    doc.DocumentElement.RemoveAttribute("SccAuxPath");
                                    doc.DocumentElement.RemoveAttribute("SccLocalPath");
                                    doc.DocumentElement.RemoveAttribute("SccProvider");
                                    File.SetAttributes(fileinfo.FullName, FileAttributes.Normal);
                                    File.Copy(fileinfo.FullName, fileinfo.FullName + ".pvsbak", true);
                                    doc.Save(fileinfo.FullName);
                                    Console.WriteLine("Removed SCC from file: " + fileinfo.FullName);
                                }
                            }
                        }
                        catch(Exception e)
                        {
                            Console.WriteLine(e.Message + ": " + fileinfo.Name);
                        }
                    }
                    return 0;
                }
                else if (2 == args.Length)
                {
                    DirectoryInfo sourse = new DirectoryInfo(args[0].Trim(new char[] { '"' }));
                    if (args[1].Equals("\\restore", StringComparison.InvariantCultureIgnoreCase))
                    {
                        // Backups are gathered from the whole tree below the given path.
                        FileInfo[] BackUpFiles = sourse.GetFiles("*.pvsbak", SearchOption.AllDirectories);
                        foreach (FileInfo bpfileInfo in BackUpFiles)
                        {
                            try
                            {
                                // Dropping the last extension restores the original name, so
                                // "App.sln.pvsbak" is copied over "App.sln" in the same folder.
                                File.Copy(bpfileInfo.FullName, bpfileInfo.DirectoryName + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(bpfileInfo.FullName), true);
                                Console.WriteLine("File restored from: " + bpfileInfo.FullName);
                            }
                            catch (Exception error)
                            {
                                Console.WriteLine(bpfileInfo.FullName + ": " + error.Message);
                            }
                        }
                    }
                    // Any second argument other than "\restore" also ends here with code 0, having
                    // done nothing.
                    return 0;
                }
                else
                {
                    Console.WriteLine("usage:\nTFSRipper.exe %pathToCleanse% \\restore");
                    return 2;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>
        /// Walks the tree depth first, adding the matching files of a folder before those of its
        /// subfolders. Extensions are compared without regard to case. An unreadable folder throws
        /// out of the walk to Main's outer handler.
        /// </summary>
        public static void GetProjectsAndSolutionsList(DirectoryInfo source, ref List<FileInfo> PrjSlnList)
        {
            FileInfo[] files = source.GetFiles();
            foreach (FileInfo fi in files)
            {
                if(fi.Extension.Equals(".sln", StringComparison.InvariantCultureIgnoreCase) ||
                    fi.Extension.Equals(".vcxproj", StringComparison.InvariantCultureIgnoreCase) ||
                    fi.Extension.Equals(".vcproj", StringComparison.InvariantCultureIgnoreCase))
                {
                    PrjSlnList.Add(fi);
                }
            }
            DirectoryInfo[] dirs = source.GetDirectories();
            foreach (DirectoryInfo dir in dirs)
            {
                GetProjectsAndSolutionsList(dir, ref PrjSlnList);
            }
        }
    }
}

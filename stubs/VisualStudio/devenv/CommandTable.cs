// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): reads the package's command
// table (Menus.vsct, plain XML beside the package) as Visual Studio's merged command table would
// give it: the menus, their groups and buttons by priority, each button's command set GUID, id,
// text, command name and whether it takes an argument (AllowParams).
namespace VisualStudioStandIn
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Xml.Linq;

    public class CommandTable
    {
        /// <summary>A menu, group or button of the table.</summary>
        public class Node
        {
            public string Kind;
            public string Key;
            public string ParentKey;
            public int Priority;
            public Guid Guid;
            public int Id;
            public string Text;
            public string CommandName;
            public bool AllowParams;
            public bool CommandWellOnly;
            public List<Node> Children = new List<Node>();

            public override string ToString()
            {
                return CommandName ?? Text ?? Key;
            }
        }

        private readonly Dictionary<string, Node> nodes = new Dictionary<string, Node>();

        public CommandTable(string path)
        {
            XDocument doc = XDocument.Load(path);
            XNamespace ns = doc.Root.Name.Namespace;
            Dictionary<string, Guid> guids = new Dictionary<string, Guid>();
            Dictionary<string, int> ids = new Dictionary<string, int>();

            foreach (XElement symbol in doc.Descendants(ns + "GuidSymbol"))
            {
                string guidName = (string)symbol.Attribute("name");
                guids[guidName] = new Guid((string)symbol.Attribute("value"));
                foreach (XElement id in symbol.Elements(ns + "IDSymbol"))
                    ids[guidName + ":" + (string)id.Attribute("name")] = ParseNumber((string)id.Attribute("value"));
            }

            foreach (XElement element in doc.Descendants())
            {
                string kind = element.Name.LocalName;
                if (kind != "Menu" && kind != "Group" && kind != "Button")
                    continue;

                string guidName = (string)element.Attribute("guid");
                string idName = (string)element.Attribute("id");
                // Only the Parent element places an item here, and CommandPlacements entries are
                // not read, so an item shows under one parent at most; Visual Studio also places
                // items under every parent that a CommandPlacement names.
                XElement parent = element.Element(ns + "Parent");
                XElement strings = element.Element(ns + "Strings");
                Node node = new Node
                {
                    Kind = kind,
                    Key = guidName + ":" + idName,
                    ParentKey = parent == null ? null : (string)parent.Attribute("guid") + ":" + (string)parent.Attribute("id"),
                    Priority = element.Attribute("priority") == null ? 0 : ParseNumber((string)element.Attribute("priority")),
                    Guid = guids.ContainsKey(guidName) ? guids[guidName] : Guid.Empty,
                    Id = ids.ContainsKey(guidName + ":" + idName) ? ids[guidName + ":" + idName] : 0,
                    Text = strings == null ? null : (string)strings.Element(ns + "ButtonText"),
                    CommandName = strings == null ? null : (string)strings.Element(ns + "CommandName"),
                    AllowParams = element.Elements(ns + "CommandFlag").Any(f => f.Value.Trim() == "AllowParams"),
                    CommandWellOnly = element.Elements(ns + "CommandFlag").Any(f => f.Value.Trim() == "CommandWellOnly"),
                };
                nodes[node.Key] = node;
            }

            foreach (Node node in nodes.Values)
            {
                Node parent;
                if (node.ParentKey != null && nodes.TryGetValue(node.ParentKey, out parent))
                    parent.Children.Add(node);
            }

            foreach (Node node in nodes.Values)
                node.Children.Sort((a, b) => a.Priority.CompareTo(b.Priority));

            TopMenus = nodes.Values.Where(n => n.Kind == "Menu" && (n.ParentKey == null || !nodes.ContainsKey(n.ParentKey))).OrderBy(n => n.Priority).ToList();
            Buttons = nodes.Values.Where(n => n.Kind == "Button").ToList();
        }

        /// <summary>Menus placed on the main menu bar (their parent is a shell group).</summary>
        public IList<Node> TopMenus { get; private set; }

        public IList<Node> Buttons { get; private set; }

        /// <summary>The button of a command name ("ObmeRix.CheckSolution"), ignoring case, or null.</summary>
        public Node FindCommand(string name)
        {
            return Buttons.FirstOrDefault(b => string.Equals(b.CommandName, name, StringComparison.OrdinalIgnoreCase));
        }

        private static int ParseNumber(string text)
        {
            text = (text ?? "0").Trim();
            if (text.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
                return int.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return int.Parse(text, CultureInfo.InvariantCulture);
        }
    }
}

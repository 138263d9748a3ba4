// Part of the Visual Studio stand-in (stubs/VisualStudio/devenv): stands in for the shell's
// solution service and project hierarchies (IVsSolution, IVsHierarchy, IEnumHierarchies) as the
// package walks them: projects of a type, a project by unique name, and each project's files as
// the root's children.
namespace VisualStudioStandIn.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.VisualStudio.Shell.Interop;

    public class VsSolutionModel : ComObject
    {
        internal const int S_OK = 0;
        internal const int S_FALSE = 1;
        internal const int E_FAIL = unchecked((int)0x80004005);
        internal const int E_INVALIDARG = unchecked((int)0x80070057);

        private readonly DteModel dte;
        private readonly Dictionary<ProjectModel, HierarchyModel> hierarchies = new Dictionary<ProjectModel, HierarchyModel>();

        public VsSolutionModel(DteModel dte)
            : base(typeof(IVsSolution))
        {
            this.dte = dte;
        }

        /// <summary>
        /// The hierarchy of a loaded C++ project (one per project), or null.
        /// </summary>
        public HierarchyModel HierarchyOf(ProjectModel project)
        {
            if (project == null || project.VC == null)
            {
                return null;
            }

            lock (hierarchies)
            {
                HierarchyModel hierarchy;

                if (!hierarchies.TryGetValue(project, out hierarchy))
                {
                    hierarchy = new HierarchyModel(project);
                    hierarchies[project] = hierarchy;
                }

                return hierarchy;
            }
        }

        /// <summary>
        /// Loaded projects (EPF_LOADEDINSOLUTION), with EPF_MATCHTYPE only those whose .sln type
        /// GUID is rguidEnumOnlyThisType. Only C++ projects have hierarchies here.
        /// </summary>
        public int GetProjectEnum(uint grfEnumFlags, ref Guid rguidEnumOnlyThisType, out IEnumHierarchies ppenum)
        {
            bool matchType = (grfEnumFlags & (uint)__VSENUMPROJFLAGS.EPF_MATCHTYPE) != 0;
            bool loaded = (grfEnumFlags & (uint)__VSENUMPROJFLAGS.EPF_LOADEDINSOLUTION) != 0;
            List<IVsHierarchy> found = new List<IVsHierarchy>();

            foreach (ProjectModel project in dte.SolutionModel.AllProjects)
            {
                HierarchyModel hierarchy = HierarchyOf(project);

                if (hierarchy != null && loaded && (!matchType || new Guid(project.Entry.TypeGuid) == rguidEnumOnlyThisType))
                {
                    found.Add((IVsHierarchy)hierarchy.Com);
                }
            }

            ppenum = (IEnumHierarchies)new HierarchyEnumerator(found).Com;
            return S_OK;
        }

        /// <summary>
        /// The project's unique name, its name or its full path all find it.
        /// </summary>
        public int GetProjectOfUniqueName(string pszUniqueName, out IVsHierarchy ppHierarchy)
        {
            HierarchyModel hierarchy = HierarchyOf(dte.SolutionModel.FindProject(pszUniqueName));
            ppHierarchy = hierarchy == null ? null : (IVsHierarchy)hierarchy.Com;
            return hierarchy == null ? E_FAIL : S_OK;
        }

        /// <summary>
        /// VsShellUtilities.GetHierarchy (the package's ToHierarchy) asks with the project GUID.
        /// </summary>
        public int GetProjectOfGuid(ref Guid rguidProjectID, out IVsHierarchy ppHierarchy)
        {
            Guid id = rguidProjectID;
            HierarchyModel hierarchy = HierarchyOf(dte.SolutionModel.AllProjects.FirstOrDefault(p => p.ProjectGuid == id));
            ppHierarchy = hierarchy == null ? null : (IVsHierarchy)hierarchy.Com;
            return hierarchy == null ? E_INVALIDARG : S_OK;
        }
    }

    /// <summary>
    /// A C++ project as a hierarchy: the root (VSITEMID_ROOT, also answering for
    /// VSITEMID_SELECTION) and its files as the root's children, with item ids 1, 2, ….
    /// </summary>
    public class HierarchyModel : ComObject
    {
        public const uint Root = 0xFFFFFFFE;
        public const uint Nil = 0xFFFFFFFF;
        public const uint Selection = 0xFFFFFFFD;
        private const int DISP_E_MEMBERNOTFOUND = unchecked((int)0x80020003);

        public HierarchyModel(ProjectModel project)
            : base(typeof(IVsHierarchy))
        {
            Project = project;
        }

        public ProjectModel Project { get; private set; }

        public int GetProperty(uint itemid, int propid, out object pvar)
        {
            pvar = null;

            if (itemid == Selection)
            {
                itemid = Root;
            }

            IList<ProjectItemModel> items = Project.Items;
            ProjectItemModel item = itemid == Root || itemid == 0 || itemid > items.Count ? null : items[(int)itemid - 1];

            if (itemid != Root && item == null)
            {
                return VsSolutionModel.E_INVALIDARG;
            }

            switch (propid)
            {
                case (int)__VSHPROPID.VSHPROPID_ExtObject:
                    pvar = item == null ? Project.Com : item.Com;
                    return VsSolutionModel.S_OK;

                case (int)__VSHPROPID.VSHPROPID_FirstChild:
                case (int)__VSHPROPID.VSHPROPID_FirstVisibleChild:
                    pvar = (int)(item == null && items.Count > 0 ? 1u : Nil);
                    return VsSolutionModel.S_OK;

                case (int)__VSHPROPID.VSHPROPID_NextSibling:
                case (int)__VSHPROPID.VSHPROPID_NextVisibleSibling:
                    pvar = (int)(item != null && itemid < items.Count ? itemid + 1 : Nil);
                    return VsSolutionModel.S_OK;

                default:
                    return DISP_E_MEMBERNOTFOUND;
            }
        }

        public int GetGuidProperty(uint itemid, int propid, out Guid pguid)
        {
            pguid = propid == (int)__VSHPROPID.VSHPROPID_ProjectIDGuid ? Project.ProjectGuid : Guid.Empty;
            return pguid == Guid.Empty ? DISP_E_MEMBERNOTFOUND : VsSolutionModel.S_OK;
        }
    }

    /// <summary>
    /// IEnumHierarchies over a fixed list.
    /// </summary>
    public class HierarchyEnumerator : ComObject
    {
        private readonly List<IVsHierarchy> items;
        private int position;

        public HierarchyEnumerator(List<IVsHierarchy> items)
            : base(typeof(IEnumHierarchies))
        {
            this.items = items;
        }

        public int Next(uint celt, IVsHierarchy[] rgelt, out uint pceltFetched)
        {
            pceltFetched = 0;

            while (pceltFetched < celt && position < items.Count)
            {
                rgelt[pceltFetched++] = items[position++];
            }

            return pceltFetched == celt ? VsSolutionModel.S_OK : VsSolutionModel.S_FALSE;
        }
    }
}

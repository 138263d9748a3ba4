namespace BelraVex.ObmeRix
{
    /// <summary>
    /// Кодовые обозначения типов проектов Visual Studio
    /// </summary>
    public class VSProjectTypes
    {
        /// <summary>
        /// проект, разработанный на Visual C++ 
        /// </summary>
        public const string VCpp = "8BC9CEB8-8B4A-11D0-8D11-00A0C91BC942";

        /// <summary>
        /// проект Visual C++ , созданный средствами интерфейса пользователя  Visual Studio,
        /// в отличие от VCPP, тип которого декларируется в файле проекта.
        /// Неофициальное название - Intelligent Code Project
        /// </summary>
        public const string ICpp = "EAF909A5-FA59-4C3D-9431-0FCC20D5BCF9";

        /// <summary>
        /// проект, объединяющий проекты разных типов
        /// </summary>
        public const string MiscFiles = "66A2671D-8FB5-11D2-AA7E-00C04F688DDE";

        /// <summary>
        /// Это SolutionFolder под названием Hidden Items (SolutionItems). 
        /// Если его опрашивать через KindGuid - то это просто
        /// вирутальная папка - даже не папка.
        /// </summary>
        public const string SolutionItems = "66A26720-8FB5-11D2-AA7E-00C04F688DDE";
    }
}

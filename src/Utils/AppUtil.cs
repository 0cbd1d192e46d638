using System;
using System.Reflection;

namespace ModelBuilder.Utils
{
    public static class AppUtil
    {
        /// <summary>
        /// Version of the program assembly, shown in the window title.
        /// </summary>
        public static Version AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version; }
        }
    }
}

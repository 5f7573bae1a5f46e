namespace ProjectMap
{
    using System.Reflection;

    /// <summary>
    /// The program's own assembly details.
    /// </summary>
    public class AssemblyInfo
    {
        public string AssemblyVersion
        {
            get { return Assembly.GetExecutingAssembly().GetName().Version.ToString(); }
        }
    }
}

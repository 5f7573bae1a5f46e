namespace ProjectMap
{
    /// <summary>
    /// A TIMS attribute of the point or linear layer, and whether the KMZ carries it.
    /// </summary>
    public class TIMSAttribute
    {
        public string propName { get; set; }
        public bool propInKMZ { get; set; }
    }
}

// Stand-in for MicroStation's interop types (MicroStationDGN). MicroStation is a CAD host that
// can't be had here, so this holds only what ProjectMap's Attach to MicroStation uses: the active
// model, whose elements Scan walks by type, and an input queue that keeps what it is sent.
namespace MicroStationDGN
{
    using System.Collections.Generic;

    public enum MsdElementType
    {
        msdElementTypeCellHeader = 2,
        msdElementTypeLine = 3,
    }

    public struct Point3d
    {
        public double X;
        public double Y;
        public double Z;
    }

    public class ApplicationObjectConnector
    {
        public Application Application { get; } = new Application();
    }

    public class Application
    {
        public ModelReference ActiveModelReference { get; set; } = new ModelReference();
        public CadInputQueue CadInputQueue { get; } = new CadInputQueue();
    }

    public class Element
    {
        public Element(MsdElementType type)
        {
            Type = type;
        }

        public MsdElementType Type { get; }

        public CellElement AsCellElement => this as CellElement;
    }

    public class CellElement : Element
    {
        public CellElement() : base(MsdElementType.msdElementTypeCellHeader)
        {
        }

        public string Name { get; set; } = "";
        public Point3d Origin { get; set; }
    }

    public class ElementScanCriteria
    {
        private readonly HashSet<MsdElementType> included = new HashSet<MsdElementType>();
        private bool allIncluded = true;

        public void ExcludeAllTypes()
        {
            allIncluded = false;
            included.Clear();
        }

        public void IncludeType(MsdElementType type)
        {
            included.Add(type);
        }

        public bool Includes(Element element) => allIncluded || included.Contains(element.Type);
    }

    public class ModelReference
    {
        public List<Element> Elements { get; } = new List<Element>();

        public ElementEnumerator Scan(ElementScanCriteria criteria)
        {
            return new ElementEnumerator(Elements.FindAll(criteria.Includes));
        }
    }

    public class ElementEnumerator
    {
        private readonly List<Element> elements;
        private int index = -1;

        public ElementEnumerator(List<Element> elements)
        {
            this.elements = elements;
        }

        public Element Current => elements[index];

        public bool MoveNext() => ++index < elements.Count;
    }

    public class CadInputQueue
    {
        public List<string> Commands { get; } = new List<string>();
        public List<Point3d> DataPoints { get; } = new List<Point3d>();

        /// <summary>
        /// Only records the key-in, just as SendDataPoint only records the point; MicroStation's
        /// own queue runs the command and enters the data point as if the user had typed and
        /// clicked them.
        /// </summary>
        public void SendCommand(string command) => Commands.Add(command);

        public void SendDataPoint(ref Point3d point) => DataPoints.Add(point);
    }
}

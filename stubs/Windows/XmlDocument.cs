// Stand-in for Windows.Data.Xml.Dom.XmlDocument (WinRT): holds the toast XML that LoadXml parsed.
using global::System.Xml.Linq;

namespace Windows.Data.Xml.Dom
{
    public sealed class XmlDocument
    {
        internal XDocument Content { get; private set; }

        public void LoadXml(string xml)
        {
            Content = XDocument.Parse(xml);
        }
    }
}

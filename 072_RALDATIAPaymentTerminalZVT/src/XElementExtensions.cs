/*
 * Turns a LINQ to XML element into an XmlElement by loading it into a new XmlDocument.
 */
using System.Xml;
using System.Xml.Linq;

namespace RALDATIA.PaymentTerminal.ZVT
{
    public static class XElementExtensions
    {
        public static XmlElement ToXmlElement(this XElement el)
        {
            var d = new XmlDocument();
            d.Load(el.CreateReader());
            return d.DocumentElement;
        }
    }
}

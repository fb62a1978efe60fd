// Replacement for the standalone Unity XMLParser script (XMLParser, XMLNode, XMLNodeList), written for
// this project on System.Xml. Paths: "A>0>B" is the 1st <A> element's <B> children, "@x" an attribute,
// "_text" an element's text; "c>0>_text" the text of the 1st child <c>.
using System.Collections;
using System.Linq;
using System.Xml.Linq;

public class XMLParser
{
    public XMLNode Parse(string content)
    {
        return new XMLNode(XDocument.Parse(content));
    }
}

public class XMLNode
{
    readonly XContainer container;

    internal XMLNode(XContainer container) { this.container = container; }

    public XMLNodeList GetNodeList(string path) { return Resolve(path) as XMLNodeList; }

    public string GetValue(string path) { return Resolve(path) as string; }

    object Resolve(string path)
    {
        object current = this;
        foreach (string part in path.Split('>'))
        {
            if (current is XMLNode node)
            {
                var element = node.container as XElement;
                if (part.StartsWith("@")) return element?.Attribute(part.Substring(1))?.Value;
                if (part == "_text") return element?.Value;
                current = new XMLNodeList(node.container.Elements(part).Select(e => new XMLNode(e)));
            }
            else
            {
                var list = (XMLNodeList)current;
                int index = int.Parse(part);
                current = index < list.Count ? list[index] : null;
            }
            if (current == null) return null;
        }
        return current;
    }
}

public class XMLNodeList : ArrayList
{
    internal XMLNodeList(System.Collections.Generic.IEnumerable<XMLNode> nodes) : base(nodes.ToList()) { }
}

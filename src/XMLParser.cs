/*
 * Walks the string once, gathering text outside angle brackets and treating each <...> as a tag. A
 * stack of parents tracks nesting. An opening tag adds a node to the current node's list for that
 * name and descends into it. A closing tag stores the gathered text on the current node and
 * returns to the parent. A self-closing tag adds a node without descending.
 */
using System.Text;

/// <summary>
/// Parses the server's XML replies into XMLNode trees: every element is an XMLNode holding "_name",
/// "_text", "@attr" values and, per child tag, an XMLNodeList of the children in document order.
/// </summary>
public class XMLParser
{
    public XMLNode Parse(string content)
    {
        XMLNode rootNode = new XMLNode();
        rootNode["_text"] = "";
        XMLNodeList parents = new XMLNodeList();
        XMLNode current = rootNode;
        StringBuilder text = new StringBuilder();
        int i = 0;

        while (i < content.Length)
        {
            if (content[i] != '<')
            {
                text.Append(content[i]);
                i++;
                continue;
            }

            int end = content.IndexOf('>', i);
            string tag = content.Substring(i + 1, end - i - 1);
            i = end + 1;

            // Declarations and comments carry no data.
            if (tag.StartsWith("?") || tag.StartsWith("!"))
            {
                continue;
            }

            if (tag.StartsWith("/"))
            {
                // Text is trimmed, then decoded, e.g. "  a &amp; b " becomes "a & b".
                current["_text"] = Decode(text.ToString().Trim());
                text.Length = 0;
                current = parents.Pop();
                continue;
            }

            bool selfClosing = tag.EndsWith("/");
            if (selfClosing)
            {
                tag = tag.Substring(0, tag.Length - 1);
            }

            // Splits at the first whitespace only, so parts[1] keeps every attribute, e.g. item
            // id="3" n="x" gives item and id="3" n="x".
            string[] parts = tag.Trim().Split(new char[] { ' ', '\t', '\r', '\n' }, 2);
            XMLNode node = new XMLNode();
            node["_name"] = parts[0];
            node["_text"] = "";
            if (parts.Length > 1)
            {
                ReadAttributes(parts[1], node);
            }

            // Repeated child tags share one list, so two item children become entries 0 and 1 of
            // current["item"].
            XMLNodeList list = current[parts[0]] as XMLNodeList;
            if (list == null)
            {
                list = new XMLNodeList();
                current[parts[0]] = list;
            }
            list.Push(node);

            // Text before a child tag is dropped, so "<a>x<b/>y</a>" gives a the text "y".
            text.Length = 0;
            if (!selfClosing)
            {
                parents.Push(current);
                current = node;
            }
        }

        return rootNode;
    }

    /// <summary>
    /// Reads name="value" pairs into "@name" keys.
    /// </summary>
    void ReadAttributes(string attributes, XMLNode node)
    {
        int i = 0;
        while (true)
        {
            int eq = attributes.IndexOf('=', i);
            if (eq < 0)
            {
                return;
            }
            int open = attributes.IndexOfAny(new char[] { '"', '\'' }, eq);
            int close = attributes.IndexOf(attributes[open], open + 1);
            // The name runs from i up to '=', trimmed, so spaces after the previous quote drop
            // out; e.g. id="3" n='x' gives @id 3 and @n x.
            node["@" + attributes.Substring(i, eq - i).Trim()] = Decode(attributes.Substring(open + 1, close - open - 1));
            i = close + 1;
        }
    }

    string Decode(string s)
    {
        // &amp; is replaced last, so "&amp;lt;" becomes "&lt;", not "<".
        return s.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&amp;", "&");
    }
}

/*
 * ArrayList of nodes with stack-style Push, which returns the new count, and Pop from the end.
 */
using System.Collections;

public class XMLNodeList : ArrayList
{
    public XMLNodeList()
    {

    }

    public XMLNode Pop()
    {
        XMLNode lastNode = null;
        // Throws on an empty list.
        lastNode = this[this.Count - 1] as XMLNode;
        this.Remove(lastNode);
        return lastNode;
    }

    public int Push(XMLNode item)
    {
        this.Add(item);
        return this.Count;
    }
}

/*
 * Reads values out of a nested Hashtable and ArrayList tree using '>'-separated paths, where a
 * list key is followed by a numeric index. The typed getters return null when the object found has
 * a different type.
 */
using System;
using System.Collections;

public class XMLNode : Hashtable
{
    public XMLNode()
    {
    }

    public XMLNodeList GetNodeList(string path)
    {
        return this.GetObject(path) as XMLNodeList;
    }

    public XMLNode GetNode(string path)
    {
        return this.GetObject(path) as XMLNode;
    }

    public string GetValue(string path)
    {
        return this.GetObject(path) as string;
    }

    private object GetObject(string path)
    {
        string[] pathEles = path.Split('>');
        XMLNode node = this;
        XMLNodeList list = null;
        bool isArray = false;
        object result = null;
        for (int i = 0; i < pathEles.Length; i++)
        {
            if (isArray)
            {
                // int.Parse throws on a non-numeric segment.
                node = list[int.Parse(pathEles[i])] as XMLNode;
                result = node;
                isArray = false;
            }
            else
            {
                // A missing key or any non-list value ends the walk here. In "items>0>name" only
                // "items" must be a list, and any segments after a string or a plain node are
                // ignored.
                result = node[pathEles[i]];
                if (result is ArrayList)
                {
                    list = result as XMLNodeList;
                    isArray = true;
                }
                else
                {
                    return result;
                }
            }
        }
        if (isArray)
        {
            return list;
        }
        else
        {
            return node;
        }
    }
}

/*
 * Wraps XmlDocument with XPath-based helpers to create a document with a declaration and root,
 * append elements or attributes under the first node a path selects, and read nodes, attribute
 * values and text. The add methods return a bool and change nothing when the path matches no node.
 * QueryNodeList, QueryAttribute and QueryNode return null when nothing matches, while
 * QueryNodePathList returns null only for null arguments.
 */
using System.Data;
using System.Xml;

namespace JaldaRel
{
    public class XmlHelper
    {
        //create xml with root element
        public static XmlDocument CreateXml(string rootName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            //create xml declaration
            XmlNode declarationElement = xmlDoc.CreateNode(XmlNodeType.XmlDeclaration, "", "");
            xmlDoc.AppendChild(declarationElement);

            //create root element
            XmlElement root = xmlDoc.CreateElement(rootName);
            // The declaration is appended before the root so that it comes first in the document.
            xmlDoc.AppendChild(root);

            return xmlDoc;
        }
        //add parent node
        public static void AddParentNode(XmlDocument xml, string parentNodeName)
        {
            XmlElement parentNode = xml.CreateElement(parentNodeName);
            // DocumentElement is null for a document without a root, so this call requires a root
            // element.
            xml.DocumentElement.AppendChild(parentNode);
        }
        //add element node
        public static bool AddElement(XmlDocument xml, string currentNodePath,string elementName, string attrib,string attribContent, string content)
        {
            bool flag = false;
            // SelectSingleNode takes the first match in document order, so a path matching several
            // nodes adds only under the first one.
            XmlNode currentNode = xml.SelectSingleNode(currentNodePath);
            if (currentNode != null)
            {
                XmlElement node = xml.CreateElement(elementName);
                node.SetAttribute(attrib, attribContent);
                // A null content leaves the element empty, as with the year, month and day
                // elements, which carry only their value attribute.
                if (content != null)
                {
                    node.InnerText = content;
                }
                currentNode.AppendChild(node);
                flag = true;
            }
            return flag;
        }

        //add element node
        public static bool AddElement(XmlDocument xml, string currentNodePath, string elementName,string content)
        {
            // Same as the attribute overload but without an attribute; it creates item, startinfo
            // and their text children.
            bool flag = false;
            XmlNode currentNode = xml.SelectSingleNode(currentNodePath);
            if (currentNode != null)
            {
                XmlElement node = xml.CreateElement(elementName);
                if (content != null)
                {
                    node.InnerText = content;
                }
                currentNode.AppendChild(node);
                flag = true;
            }
            return flag;
        }
        //add attribute node
        public static bool AddAttribute(XmlDocument xml, string currentNodePath, string attributeName, string attributeValue)
        {
            bool flag = false;
            XmlNode currentNode = xml.SelectSingleNode(currentNodePath);
            if (currentNode != null)
            {
                XmlAttribute attribute = xml.CreateAttribute(attributeName);
                
                currentNode.Attributes.Append(attribute);
                // The selected node must be an element, because the as cast gives null otherwise.
                // SetAttribute then fills the attribute appended just above.
                XmlElement element = currentNode as XmlElement;
                element.SetAttribute(attributeName, attributeValue);
                flag = true;
            }
            return flag;
        }
        //query node by name
        public static XmlNodeList QueryNodeList(XmlDocument xml, string nodeName)
        {
            // GetElementsByTagName matches by name anywhere in the document; an empty result is
            // turned into null.
            XmlNodeList nodeList = xml.GetElementsByTagName(nodeName);
            if (nodeList.Count != 0)
            {
                return nodeList;
            }
            return null;
        }
        //query node by path
        public static XmlNodeList QueryNodePathList(XmlDocument xml, string nodePath)
        {
            if (xml == null)
            {
                return null;
            }
            if (nodePath == null)
            {
                return null;
            }
            
            // SelectNodes returns an empty list, not null, when nothing matches, and indexing an
            // empty list gives null.
            return xml.SelectNodes(nodePath);
        }

        public static bool QueryNodeExist(XmlDocument xml,string nodePath)
        {
            XmlNode xn = xml.SelectSingleNode(nodePath);
            if (xn != null) return true;
            else return false;
        }
        //query attribute
        public static string QueryAttribute(XmlDocument xml, string nodePath, string attributeName)
        {
            string attributeContent = null;
            XmlNode xn = xml.SelectSingleNode(nodePath);
            if (xn != null)
            {
                XmlAttributeCollection xac = xn.Attributes;
                for (int i = 0; i < xac.Count; i++)
                {
                    // Attributes are compared by qualified Name, so a prefixed attribute must be
                    // requested with its prefix.
                    if (xac[i].Name == attributeName)
                    {
                        attributeContent = xac[i].Value;
                        break;
                    }
                }
            }
            return attributeContent;
        }
        //query node
        public static string QueryNode(XmlDocument xml, string nodepath)
        {
            string nodeContent = null;
            XmlNode node = xml.SelectSingleNode(nodepath);
            if (node != null)
            {
                // InnerText joins the text of all descendants, so for an item it returns the in,
                // out and sum text run together.
                nodeContent = node.InnerText;
            }
            return nodeContent;
        }
        //change attribute content
        public static void ChangeAttribute(XmlDocument xml, string currentNodePath, string attName, string attValue)
        {
            XmlNode currentNode = xml.SelectSingleNode(currentNodePath);

            if (currentNode != null)
            {
                // The attribute must already exist: a missing name gives null from the indexer,
                // and the assignment then throws.
                currentNode.Attributes[attName].Value = attValue;
            }
        }


        //保存文档
        public static void Save(XmlDocument xml, string path)
        {
            xml.Save(path);
        }

        public static DataSet XmlToDataset(XmlDocument xml)
        {
            DataSet ds = new DataSet();
            return ds;
        }

    }

}

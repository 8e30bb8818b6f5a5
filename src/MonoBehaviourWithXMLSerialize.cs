/*
 * Base MonoBehaviour for XML save and load, where derived classes override the empty XML_Serialize
 * and XML_Deserialize. SetXMLParam writes one member element carrying name and value attributes,
 * and GetXMLParam reads nothing.
 */
using System.Xml;
using UnityEngine;

/// <summary>
/// XMLへの書き出し・読み込みを行うMonoBehaviour
/// </summary>
public class MonoBehaviourWithXMLSerialize : MonoBehaviour
{
    public virtual void XML_Serialize(XmlTextWriter xml_writer)
    {
    }

    public virtual void XML_Deserialize(string xml)
    {
    }

    /// <summary>
    /// member要素として名前と値を書き出す
    /// </summary>
    public void SetXMLParam(XmlTextWriter xml_writer, string name, string value)
    {
        xml_writer.WriteStartElement("member");
        xml_writer.WriteAttributeString("name", name);
        xml_writer.WriteAttributeString("value", value);
        xml_writer.WriteEndElement();
    }

    public void GetXMLParam(XmlTextReader reader)
    {
    }
}

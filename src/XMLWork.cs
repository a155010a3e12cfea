/*
 * Reads level rows from an XML text asset. Awake exposes Load through the static Loads delegate,
 * so callers need this component awake first. Each call parses the asset again.
 */
using System.Xml;
using System.IO;
using UnityEngine;

/*
    Работа с XML
*/

public class XMLWork : MonoBehaviour
{

    XmlTextReader reader;
    public static loads Loads;
    public delegate string[] loads(int NumberRow);

    public TextAsset asset;

    private void Awake()
    {
        Loads = new loads(Load);
    }

    public string[] Load(int CurrentLevel)
    {
        XmlDocument doc = new XmlDocument();


        doc.Load(new StringReader(asset.text));

        XmlNodeList Rows = doc.GetElementsByTagName("Level" + CurrentLevel);

        string[] ValueRows = new string[Rows.Count];

        int Index = 0;
        foreach (XmlNode xmln in Rows)
        {
            // A slot is filled only when the name attribute equals Row plus its 1-based position;
            // for example, the second match must be Row2. Otherwise the slot stays null.
            if(xmln.Attributes["name"].Value == "Row" + (Index+1))
            {
                ValueRows[Index] = xmln.Attributes["name"].Value;
            }
            Index++;
        }

        return ValueRows;
    }
}

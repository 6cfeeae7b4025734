/*
 * Reads a test XML file from under the Unity data folder and logs the name and id attributes of
 * its first user element. Nothing is loaded or returned; the result appears only in the debug log.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using AldeLia;

public static class TestDataImporter
{
    static string FILE_PATH = "/LocalData/test.xml";

    static string LoadXML(string path)
    {
	    StreamReader r = File.OpenText(path);
	    
	    string _info = r.ReadToEnd();
		
		r.Close();
	
	   return _info;
	   
    }
    
    public static void LoadTestData()
    {
        string loadJsonStr = null;

        // A missing file leaves the string null, so the method does nothing.
        if (File.Exists(Application.dataPath + FILE_PATH))
        {
            loadJsonStr = LoadXML(Application.dataPath + FILE_PATH);
        }

        if (loadJsonStr != null)
        {
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched.
            xmldoc.XmlResolver = null;
            xmldoc.LoadXml(loadJsonStr);

            // The list indexer returns null when no user element exists, which the check below
            // handles.
            XmlNode xmlNode = xmldoc.GetElementsByTagName("user")[0];
            XmlNode attribute = null;

            string name = string.Empty;
            string userID = string.Empty;
            
            if(xmlNode !=null)
            {
                attribute = xmlNode.Attributes.GetNamedItem("name");
                if(attribute != null)
                {
                    name = attribute.InnerText;
                }
                
                attribute = xmlNode.Attributes.GetNamedItem("id");
                if(attribute != null)
                {
                    userID = attribute.InnerText;
                }
                
                SYTARADebug.Log(string.Format("이름:{0}, 아이디{1}", name, userID));
            }
        }
    }
}

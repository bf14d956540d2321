using System;
using System.Xml;
using System.IO;
using System.Collections.Specialized;
using System.Reflection;

namespace PocketSettings
{
	/// <summary>
	/// This class reads a very xml file with key/value pairs:
	///	
	/// <?xml version="1.0" encoding="UTF-8"?>
	/// <configuration>
	///	<appSettings>
	///		<add key="Key1" value="Value1"/>
	///	</appSettings>
	/// </configuration>
	/// 
	/// This format was chosen to enable easy switching from this class
	/// to the NET Compact Framework class that does the same (ConfigurationSettings.AppSettings().get())
	/// </summary>
	public class Settings
	{
		private NameValueCollection m_settings;
		private string m_settingspath;

		public Settings()
		{
			// Location is the file path of the executing assembly, so the file sits next to the
			// library rather than in the working directory.
			m_settingspath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
			m_settingspath = Path.Combine(m_settingspath, "Settings.xml");
			m_settings = new NameValueCollection();

			//if file does not exist, create it
			if(File.Exists(m_settingspath) == false){
				// Writing the empty collection first gives an empty configuration/appSettings
				// file, so LoadSettings never throws on a first run.
				SaveSettings();
			}

			LoadSettings();
		}


		public NameValueCollection AllSettings
		{
			get
			{
				return m_settings;
			}
		}

		/// <summary>
		/// Reads the settings-xml file and adds its key/value pairs
		/// to the settings collection
		/// </summary>
		public void LoadSettings()
		{
			XmlNodeList nodes;
			XmlElement root;
			
			XmlDocument doc;
			if(File.Exists(m_settingspath)== false)
			{
				throw new FileNotFoundException(m_settingspath + " could not be found.");
			}
			doc = new XmlDocument();
			doc.XmlResolver = null;
			doc.Load(m_settingspath);
			root = doc.DocumentElement;
			// appSettings is found by name, so a comment or other node before it is passed over.
			nodes = root["appSettings"].ChildNodes;

			// Start over, so a reload holds what the file holds and nothing held before.
			m_settings.Clear();
			// Comments and other non-element nodes are skipped; a missing key or value attribute reads as "".
			foreach(XmlNode node in nodes)
			{
				if(node.NodeType == XmlNodeType.Element)
				{
					m_settings.Add(((XmlElement)node).GetAttribute("key"),((XmlElement)node).GetAttribute("value"));
				}
			}
		}

		public void SaveSettings(){
			
			XmlTextWriter oWriter;

			oWriter = new XmlTextWriter(m_settingspath,System.Text.Encoding.UTF8);
			
			oWriter.WriteStartDocument();

			oWriter.WriteStartElement("configuration");
			oWriter.WriteStartElement("appSettings");
			

			for(int i=0;i <= m_settings.Count-1;i++){
				oWriter.WriteStartElement("add");

				oWriter.WriteStartAttribute("key",String.Empty);
				oWriter.WriteString(m_settings.GetKey(i));
				oWriter.WriteEndAttribute();
				oWriter.WriteStartAttribute("value",String.Empty);
				// Get(i) returns all values for the key joined by commas, so duplicated keys are
				// saved as one merged value.
				oWriter.WriteString(m_settings.Get(i));
			
				oWriter.WriteEndAttribute();
				oWriter.WriteEndElement();
			}
			
			oWriter.WriteEndElement();
			oWriter.WriteEndElement();

			oWriter.Close();


		}

		/// <summary>
		/// Get the value of key:Key
		/// </summary>
		/// <param name="Key"></param>
		/// <returns></returns>
		public string getSetting(string Key){
			string strTmp;

			strTmp = "";

			// A missing key gives null from the collection; callers always get an empty string
			// instead.
			strTmp = m_settings[Key];
			if(strTmp == null)
			{
				strTmp = "";
			}
			return strTmp;
		}

		/// <summary>
		/// Set the value of a key
		/// </summary>
		/// <param name="Key"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public bool setSetting(string Key, string Value){
			try{
				// The indexer replaces every value of the key and adds the key when absent.
				m_settings[Key] = Value;

				return true;
			}
			catch(Exception ex){
				return false;
			}

		}


		/// <summary>
		/// Add key and value
		/// </summary>
		/// <param name="Key"></param>
		/// <param name="Value"></param>
		/// <returns></returns>
		public bool AddSetting(string Key,string Value)
		{
			//add key and value
	
			try{
				// Add keeps an existing key and appends this value to it.
				m_settings.Add(Key,Value);

				return true;
			}
			catch(Exception ex){
				return false;
			}
		}

		/// <summary>
		/// Remove key
		/// </summary>
		/// <param name="Key"></param>
		/// <returns></returns>
		public bool DeleteSetting(string Key)
		{
			//delete key
	
			try
			{
				m_settings.Remove(Key);
			
				return true;
			}
			catch(Exception ex){
				return false;
			}
		}
	}
}

using System.IO;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The topics of the help file: &lt;N&gt; rows of &lt;Text Title="..."&gt;text&lt;/Text&gt;
/// </summary>
public class HelpEngine
{
	static List<HelpEntry> entries = new List<HelpEntry>();
	
	/// <summary>
	/// Reads the topics of the help file
	/// </summary>
	public static void Load( string helpString )
	{
		entries.Clear();
		
		StringReader strReader = new StringReader( helpString ); 

		XmlDocument xmlDoc  = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( strReader );
		strReader.Close();
		
		XmlNode node = xmlDoc.SelectSingleNode( "N" );
		foreach (XmlNode n in node.SelectNodes( "N" ))
		{
			XmlNode textNode = n.SelectSingleNode( "Text" );
			if( textNode != null && textNode.Attributes["Title"] != null )
			{
				HelpEntry entry = new HelpEntry();
				entry.title = textNode.Attributes["Title"].Value;
				entry.text = textNode.InnerText.Trim();
				entries.Add( entry );
			}
		}
	}
	
	/// <summary>
	/// Number of topics
	/// </summary>
	public static int GetHelpSize()
	{
		return entries.Count;
	}
	
	/// <summary>
	/// The i-th topic, or null
	/// </summary>
	public static HelpEntry GetEntry( int i )
	{
		if( i >= 0 && i < entries.Count )
			return entries[i];
		
		return null;
	}
}

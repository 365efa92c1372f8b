/*
 * Keeps book titles and each book's chapter titles in static lists, and turns one chapter of a
 * book's XML into guide blocks. A book's root N element holds chapter N elements, and a chapter's
 * title is the Title attribute on its Text child. AddBook records titles once per book.
 * GetChapterBlocks parses the book text again on each call and sizes blocks to the values from
 * SetDisplaySize, which must be called first or blocks get zero width and height limits.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;

public class GuideEngine
{
	static List<string> bookTitles = new List<string>();
	static Dictionary<string, List<string>> chapterTitles= new Dictionary<string, List<string>>();
	static float displayWidth = 0;
	static float displayHeight = 0;
	
	public static void AddBook( string bookTitle, string bookString )
	{
		// A repeated title returns before parsing, so the first book string registered under that
		// title is the one kept.
		if( bookTitles.Contains( bookTitle ) )
			return;
		
		bookTitles.Add( bookTitle );
		
		StringReader strReader = new StringReader( bookString ); 

		XmlDocument xmlDoc  = new XmlDocument();
		// With no resolver, external references in the XML are not loaded.
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( strReader );
		strReader.Close();
		
		XmlNode node = xmlDoc.SelectSingleNode( "N" );
		List<string> titles = new List<string>();
		// Chapters without a Text child that has a Title are left out, and GetChapterBlocks cannot
		// find them either.
		XmlNodeList nl = node.SelectNodes("N");
		
		foreach (XmlNode n in nl)
		{
			XmlNode node2 = n.SelectSingleNode( "Text" );
			if( node2 != null && node2.Attributes["Title"] != null )
			{
				string title = node2.Attributes["Title"].Value;
				titles.Add( title );
			}
		}
		
		chapterTitles.Add( bookTitle, titles );
	}
	
	public static string[] GetBookTitles()
	{
		return bookTitles.ToArray();
	}
	
	public static string[] GetChapterTitles( string bookTitle )
	{
		if( chapterTitles.ContainsKey( bookTitle ) )
		{
			List<string> titles = chapterTitles[bookTitle];
			return titles.ToArray();
		}
		
		// An unknown book gives null, not an empty array.
		return null;
	}
	
	public static List<GuideBlock> GetChapterBlocks( string bookText, string chapterTitle )
	{
		List<GuideBlock> chapterBlocks = new List<GuideBlock>();
		
		XmlNode chapterNode = null;
		
		StringReader strReader = new StringReader( bookText ); 

		XmlDocument xmlDoc  = new XmlDocument();
		xmlDoc.XmlResolver = null;
		xmlDoc.Load( strReader );
		strReader.Close();
		
		XmlNode node = xmlDoc.SelectSingleNode( "N" );
		XmlNodeList nl = node.SelectNodes("N");
		foreach (XmlNode n in nl)
		{
			XmlNode node2 = n.SelectSingleNode( "Text" );
			if( node2 != null && node2.Attributes["Title"] != null)
			{
				string title = node2.Attributes["Title"].Value;
				// The first chapter with a matching title is used. If none matches, the method
				// returns an empty list.
				if( title == chapterTitle )
				{
					chapterNode = n;
					break;
				}
			}
		}
		
		if( chapterNode != null )
		{
			// Only text from the same item as an image block flows beside that image. This is
			// because a title clears it and it is cleared again after each item's text.
			GuideBlockImage associatedImage = null;
			
			foreach (XmlNode item in chapterNode.ChildNodes)
			{
				XmlNode node2 = item.SelectSingleNode( "Text" );
				if( node2 != null )
				{
					// The Map attribute loads the texture named by Image from Resources under
					// Guide/. If the texture is missing, no block is added.
					if( node2.Attributes["Map"] != null )
					{
						string imageName = node2.Attributes["Image"].Value;
						Texture2D image = Resources.Load( "Guide/" + imageName ) as Texture2D;
							
						if( image != null )
						{
							GuideBlockMap guideMap = new GuideBlockMap( image, displayWidth, displayHeight );
							chapterBlocks.Add( guideMap );
						}
					}
					
					// An item with several attributes produces its blocks in the order map, title,
					// image, text.
					if( node2.Attributes["Title"] != null  )
					{
						string title = node2.Attributes["Title"].Value;
						GuideBlockTitle guideTitle = new GuideBlockTitle( title, displayWidth, displayHeight );
						chapterBlocks.Add( guideTitle );
						associatedImage = null;
					}
						
					if( node2.Attributes["Image"] != null && node2.Attributes["Map"] == null )
					{
						string imageName = node2.Attributes["Image"].Value;
						Texture2D image = Resources.Load( "Guide/" + imageName ) as Texture2D;
							
						if( image != null )
						{						
							GuideBlockImage guideImage = new GuideBlockImage( image, displayWidth, displayHeight );
							chapterBlocks.Add( guideImage );
							associatedImage = guideImage;
						}
					}
						
					string nodeText = node2.InnerText;
					if( nodeText != null )
					{
						// adjusts the size of the parent image if a match is found
						if(associatedImage != null)
						{
						    // Text that fits beside the image stays with it, and the rest becomes
						    // a text block below.
						    nodeText = associatedImage.AddText( nodeText );
						}
							
						if( nodeText != null )
						{
							GuideBlockText text = new GuideBlockText( nodeText, displayWidth, displayHeight );
						 	if( node2.Attributes["Font"] != null )
							{
								// A Font of 2 selects italics and any other number keeps the
								// regular style. A value that is not a number makes int.Parse
								// throw.
								int font = int.Parse( node2.Attributes["Font"].Value );
								if (font == 2)
								{
									text.Italics = true;
								}
							}
							chapterBlocks.Add( text );
						}
						
						associatedImage = null;
					}//node
				}
			}
		}
		
		return chapterBlocks;
	}
	
	public static void Clear()
	{
	}
	
	//
	// Reset the shared display width and height
	// used for blocks sizing calculations
	//
	public static void SetDisplaySize( float width, float height )
	{
		displayWidth = width;
		displayHeight = height;
	}
}

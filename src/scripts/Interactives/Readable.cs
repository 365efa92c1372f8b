/*
 * An examinable object that shows text in a readable window. On the first Examine it loads that
 * text from an XML text asset when one is assigned; otherwise the inspector's DisplayText is shown
 * as it is.
 */
using UnityEngine;
using System.IO;
using System.Xml;

public class Readable : SceneObject
{
	public TextAsset TextFile;
	public string DisplayText;
	public Texture WindowTexture;
	public Color TextColor = Color.white;
	private bool isLoaded = false;

	public void Examine()
	{
        if (!isLoaded) 
            LoadText(); //load text on demand

        //send read event
        if (Events) 
            Events.EventRead();

        Player.GUI.ShowReadableWindow(this);
	}

    private void LoadText()
    {
        // The flag is set before parsing, so the asset is parsed at most once per object even if
        // parsing throws.
        isLoaded = true;

        if (TextFile != null)
        {
            StringReader textReader = new StringReader(TextFile.text);
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver set, external resources referenced by the XML are not fetched.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(textReader);

            // Expects an N element inside the root N element, holding a Text element whose inner
            // text becomes DisplayText.
            XmlNode root = xmlDoc.SelectSingleNode("N");
            XmlNode node = root.SelectSingleNode("N");
            XmlNode textNode = node.SelectSingleNode("Text");

            DisplayText = textNode.InnerText;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        Gizmos.DrawCube(transform.position, new Vector3(0.25f, 0.25f, 0.25f));

        Vector3 v0 = transform.TransformDirection(0.3f * Vector3.forward);
        Gizmos.DrawRay(transform.position, v0);

        Vector3 v1 = transform.position + transform.TransformDirection(0.3f * Vector3.forward);
        Gizmos.DrawRay(v1, transform.TransformDirection(new Vector3(-0.1f, 0f, -0.1f)));
        Gizmos.DrawRay(v1, transform.TransformDirection(new Vector3(0.1f, 0f, -0.1f)));
    }
}

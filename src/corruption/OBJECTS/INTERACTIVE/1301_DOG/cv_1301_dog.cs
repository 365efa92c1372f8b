using UnityEngine;

public class cv_1301_dog : MonoBehaviour
{
	public void CNX_SetName()
	{
		// ---------------------------------
		// Cancel the conversation
		// ---------------------------------
		ConversationWindow cw = (ConversationWindow) Player.Character.GetComponent(typeof(ConversationWindow));
		cw.Abort();

		// ---------------------------------
		// Show the set name window
		// ---------------------------------
		Pet pet = GetComponent(typeof(Pet)) as Pet;
		Player.Camera2.SetupConversationCamera(pet.gameObject,1);
		Player.GUI.ShowPetWindow(pet);
	}

	public void CNX_SetTokenName()
	{
		string name = string.Empty;

		// -- Use the name that the player specified first
		if(Party.Pet !=null)
		{
			name=Party.Pet.DisplayName;
		}
		else // -- The player may not have met this pet yet
		{
			Character c = Script.GetCharacter("Dog");
			
			if(c!=null)
			{
				name=c.DisplayName;
			}
		}

		ConversationEngine.SetCustomToken("<DogName>",name);
	}
}

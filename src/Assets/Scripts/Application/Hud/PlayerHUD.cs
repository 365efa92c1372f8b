/*
 * Runs the touch heads-up display: it shows and hides the button group, health gauges, action and
 * quick bars, and a full-screen overlay, and it puts one context action on a shared action button.
 * Awake caches child components by path and type. Update then passes touches to the TouchManager
 * while the HUD is visible and operational. The Handle methods test touch positions against button
 * screen rectangles in a fixed priority order, or raycast into the world. The visible,
 * operational, hudMode, isInCombat, actionType and actionTarget fields are shared state: most
 * public methods read or change them, and the order in which they are set matters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerHUD : MonoBehaviour
{
	/// <summary>
	/// UpdateActionButton picks one of these textures for each HudActionType. The defend texture is
	/// swapped in only while the attack button is held.
	/// </summary>
	public Texture actionButtonAttackTexture;
	public Texture actionButtonDefendTexture;
	public Texture actionButtonTalkTexture;
	public Texture actionButtonUseTexture;
	public Texture actionButtonExamineTexture;
	public Texture actionButtonDoorTexture;
	public Texture actionButtonChestTexture;
	public Texture actionButtonPickupTexture;
	public Texture actionButtonUnlockTexture;
	public Texture actionButtonDisarmTexture;

	/// <summary>
	/// HandleClick and the other Handle methods test touches against the screen rectangles of these
	/// buttons.
	/// </summary>
	public GUITexture actionButton;
	public GUITexture playerButton;
	public GUITexture companionButton;
	public GUITexture companionMode1Button;
	public GUITexture companionMode2Button;
	public GUITexture companionTalkButton;
	public GUITexture petButton;
	public GUITexture petTalkButton;
	public GUITexture debugButton;
	public GUITexture attackButton;
	public GUITexture levelupButton;
	public GUITexture actionBarButton;
	public GUITexture actionSlot1Button;
	public GUITexture actionSlot2Button;
	public GUITexture actionSlot3Button;
	public GUITexture actionSlot4Button;
	public GUITexture actionSlot5Button;
	public GUITexture actionSlot6Button;
	public GUITexture actionBarToggleButton;
	public GUITexture quickBarButton;
	public GUITexture quickSlot1Button;
	public GUITexture quickSlot2Button;
	public GUITexture quickSlot3Button;
	public GUITexture quickSlot4Button;
	public GUITexture quickSlot5Button;
	public GUITexture quickSlot6Button;
	/// <summary>
	/// Shown together with attackButton only by PostAttackChain(3). The Visible setter always turns
	/// both off.
	/// </summary>
	public GUITexture chainAttack3Icon;

	/// <summary>
	/// Reset by the Visible setter and faded by PostBackground according to the player's near-death
	/// state.
	/// </summary>
	public HudTexture deathBackground;
	public AudioClip deathMusic;

	public Camera hudCamera;

	public HudQuickBar QuickBar { get { return quickBar; } }
	public HudActionBar ActionBar { get { return actionBar; } }

	/// <summary>
	/// Taken from this same GameObject in Awake. It receives swipes and is reset whenever a
	/// portrait click switches between Normal and Pet or Companion mode.
	/// </summary>
	private PlayerControlsManager movementData;

	private TouchManager myTouchManager;
	private SoundPool mySoundPool;

	private HudActionBar actionBar;
	private HudQuickBar quickBar;
	private HudMessageLine messageLine;
	private HudStatusLine statusLine;
	private PlayerHealthGauge playerHealthGauge;
	private HudCompanionButton companionHealthGauge;
	private HudPetButton petHealthGauge;
	private HudLevelupMarker levelupMarker;
	private HudFramesPerSecond fpsCounter;

	/// <summary>
	/// The "Buttons" child. The Visible setter toggles every child of it at once.
	/// </summary>
	private Transform buttonGroup;
	/// <summary>
	/// Update polls touches only while both visible and operational are true. SetActive can clear
	/// operational, and setting Visible to true is the only other place that sets it back.
	/// </summary>
	private bool operational;
	private bool visible;
	/// <summary>
	/// The action currently advertised on actionButton and the object it applies to. While a target
	/// is held, AdvertiseAction refuses non-None requests for any other target.
	/// </summary>
	private HudActionType actionType;
	private GameObject actionTarget;
	private GUITexture joystickButton;

	/// <summary>
	/// Selects which buttons HandleClick and HandleTap consider. Portrait and talk clicks write
	/// this field directly, so those switches skip the side effects of the Mode setter.
	/// </summary>
	private HudModeType hudMode;
	/// <summary>
	/// Set only by SetCombat and Reset. Other methods read Player.Character.Combat instead, so the
	/// two can differ.
	/// </summary>
	private bool isInCombat;

	public bool Visible
	{
		get
		{
			return visible;
		}
		set
		{
			// Showing is refused while a cutscene or conversation plays, and the whole setter then
			// returns with no change. Hiding is always carried out.
			if (value == true)
			{
				if (Cutscene.Playing || ConversationEngine.Playing)
				{
					return;
				}
			}

			visible = value;

			hudCamera.enabled = visible;

			for (int i = 0; i < buttonGroup.childCount; i++)
			{
				buttonGroup.GetChild(i).gameObject.SetActive(visible);
			}

			joystickButton.gameObject.SetActive(visible);
			// While hidden, joystick movement input is ignored as well as the joystick being
			// hidden.
			Player.MovementData.IgnoreJoystickInput = !visible;

			playerHealthGauge.Show(visible);

			if (visible == true)
			{
				// The debug button is switched on only when becoming visible with debug mode on.
				debugButton.gameObject.SetActive(Settings.DebugMode);
			}

			// Each gauge is hidden first and shown again only when the HUD is visible and that
			// party member exists, so hiding always clears it.
			companionHealthGauge.Show(false);
			if (visible == true && Party.Companion != null)
			{
				companionHealthGauge.Show(true);
			}

			petHealthGauge.Show(false);
			if (visible == true && Party.Pet != null)
			{
				petHealthGauge.Show(true);
			}

			levelupMarker.Show(false);
			// The levelup marker appears when any ability or skill points are unspent.
			if (visible == true && 
				(Player.Character.GetAbilityPoints() > 0 ||
				Player.Character.GetSkillPoints() > 0))
			{
				levelupMarker.Show(true);
			}

			// The chain icon and attack button are always cleared here. Only PostAttackChain(3) or
			// ShowButton(Critical) turns them on again.
			chainAttack3Icon.gameObject.SetActive(false);

			attackButton.gameObject.SetActive(false);

			messageLine.Visible = visible;
			statusLine.Visible = visible;

			// The bars are hidden only when hiding the HUD. When the HUD becomes visible outside
			// combat, they keep whatever Show state they had.
			if (visible == false)
			{
				quickBar.Show(false);
				actionBar.Show(false);
			}

			// The bars' own textures follow visibility whether or not combat is active.
			actionBar.guiTexture.enabled = visible;
			quickBar.guiTexture.enabled = visible;

			// In combat, both bars come back with the HUD, and the quick bar only when the
			// RollQuickBar setting is on.
			if (visible == true && Player.Character.Combat == true)
			{
				if (Settings.RollQuickBar == true)
				{
					quickBar.Show(true);
				}

				actionBar.Show(true);
			}

			deathBackground.Visible = false;

			if (visible == true && Player.Character.GetIsNearDeath() == true)
			{
				deathBackground.Visible = true;
			}

			// Hiding leaves operational unchanged, but Update still stops because visible is
			// false.
			if (visible == true)
			{
				operational = true;
			}
		}
	}

	public HudModeType Mode
	{
		get
		{
			return hudMode;
		}
		set
		{
			hudMode = value;

			// If a cutscene refuses Visible = true, the HUD camera is still enabled on the next
			// line.
			if (hudMode == HudModeType.Normal)
			{
				Visible = true;
				hudCamera.enabled = true;
			}
			else if (hudMode == HudModeType.Companion)
			{
				// The full hide runs first, turning off the joystick, bars and gauges. Then the
				// raw field and camera are forced back on, so only the companion gauge is
				// restored, and Update keeps polling touches if operational was true.
				Visible = false;

				visible = true;
				hudCamera.enabled = true;

				companionHealthGauge.Show(true);
			}
			else if (hudMode == HudModeType.Pet)
			{
				Visible = false;

				visible = true;
				hudCamera.enabled = true;

				petHealthGauge.Show(true);
			}
		}
	}

	/// <summary>
	/// Turns on one element without changing visible or any other element. Types not tested here do
	/// nothing.
	/// </summary>
	public void ShowButton(HudButtonType buttonType)
	{
		if (buttonType == HudButtonType.Companion)
		{
			companionHealthGauge.Show(true);
		}

		if (buttonType == HudButtonType.Player)
		{
			playerHealthGauge.Show(true);
		}

		if (buttonType == HudButtonType.Joystick)
		{
			joystickButton.gameObject.SetActive(true);
		}

		if (buttonType == HudButtonType.ActionBar)
		{
			actionBar.Show(true);
		}

		if (buttonType == HudButtonType.QuickBar)
		{
			quickBar.Show(true);
		}

		if (buttonType == HudButtonType.Levelup)
		{
			levelupButton.gameObject.SetActive(true);
		}

		if (buttonType == HudButtonType.Critical)
		{
			attackButton.gameObject.SetActive(true);
		}

		if (buttonType == HudButtonType.Action)
		{
			actionButton.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// The getter reads activeInHierarchy, so it reports false while a parent is inactive even
	/// after being set to true.
	/// </summary>
	public bool FPS
	{
		get
		{
			return fpsCounter.gameObject.activeInHierarchy;
		}
		set
		{
			fpsCounter.gameObject.SetActive(value);
		}
	}

	/// <summary>
	/// The prefab must contain the Buttons/PlayerButton, Buttons/CompanionButton and
	/// Buttons/PetButton children. Transform.Find returns null for a missing path, and the
	/// following GetComponent call would then throw.
	/// </summary>
	private void Awake()
	{
		visible = true;
		operational = true;

		fpsCounter = (HudFramesPerSecond) GetComponentInChildren(typeof(HudFramesPerSecond));
		messageLine = (HudMessageLine) GetComponentInChildren(typeof(HudMessageLine));
		statusLine = (HudStatusLine) GetComponentInChildren(typeof(HudStatusLine));

		Transform healthGauge = transform.Find("Buttons/PlayerButton");
		playerHealthGauge = (PlayerHealthGauge) healthGauge.GetComponent(typeof(PlayerHealthGauge));

		Transform companionHealthGaugeTransform = transform.Find("Buttons/CompanionButton");
		companionHealthGauge = (HudCompanionButton) companionHealthGaugeTransform.GetComponent(typeof(HudCompanionButton));

		Transform petHealthGaugeTransform = transform.Find("Buttons/PetButton");
		petHealthGauge = (HudPetButton) petHealthGaugeTransform.GetComponent(typeof(HudPetButton));

		myTouchManager = (TouchManager) GetComponent(typeof(TouchManager));
		movementData = (PlayerControlsManager) GetComponent(typeof(PlayerControlsManager));

		actionBar = (HudActionBar) GetComponentInChildren(typeof(HudActionBar));
		quickBar = (HudQuickBar) GetComponentInChildren(typeof(HudQuickBar));

		levelupMarker = (HudLevelupMarker) GetComponentInChildren(typeof(HudLevelupMarker));

		// The joystick is found under Player.HUD rather than under this transform, so Player.HUD
		// must already resolve during Awake.
		Transform joystickTransform = Player.HUD.transform.Find("Joystick");
		joystickButton = joystickTransform.gameObject.GetComponent(typeof(GUITexture)) as GUITexture;

		buttonGroup = transform.Find("Buttons");

		mySoundPool = new SoundPool(audio, 5);

		// This object's own guiTexture is sized in pixels to cover the whole screen. BlankScreen,
		// DimScreen and the fade coroutines use it as the overlay.
		guiTexture.pixelInset = new Rect(0, 0, Screen.width, Screen.height);

		messageLine.Font = Player.GUI.GetNormalFont();
		statusLine.Font = Player.GUI.GetNormalFont();
		quickBar.Font = Player.GUI.GetNumbersFont();
		fpsCounter.Font = Player.GUI.GetNormalFont();

		// The FPS counter starts hidden until the FPS property is set.
		fpsCounter.gameObject.SetActive(false);
	}

	private void Update()
	{
		if (visible == true && operational == true)
		{
			myTouchManager.UpdateTouchInfo(Input.touches);
		}
	}

	/// <summary>
	/// Only acts while Visible is true, so a hidden HUD ignores it and operational cannot change
	/// while hidden.
	/// </summary>
	public void SetActive(bool isActive)
	{
		if (Visible == true)
		{
			operational = isActive;

			joystickButton.gameObject.SetActive(isActive);
			Player.MovementData.IgnoreJoystickInput = !isActive;

			// The action button first follows isActive. In combat it is then forced on again
			// below.
			actionButton.gameObject.SetActive(isActive);

			if (isActive == true && Player.Character.Combat == true)
			{
				if (Settings.RollQuickBar == true)
				{
					quickBar.Show(true);
				}

				actionBar.Show(true);
				actionButton.gameObject.SetActive(true);
			}
			else
			{
				// The bars are hidden both when deactivating and when activating outside combat.
				quickBar.Show(false);
				actionBar.Show(false);
			}
		}
	}

	public void Reset()
	{
		// The combat flag and mode field are cleared first, so that Visible, SetActive and Clear
		// run with Normal mode. The field is written directly, which skips the Mode setter.
		isInCombat = false;

		hudMode = HudModeType.Normal;

		Visible = true;
		SetActive(true);

		Clear();
		quickBar.Reset();
		actionBar.Reset();
	}

	public void SetCombat(bool isInCombat)
	{
		this.isInCombat = isInCombat;

		if (isInCombat == true)
		{
			// Entering combat always advertises Attack and drops any target, which replaces
			// whatever door or chest action was shown.
			actionType = HudActionType.Attack;
			actionTarget = null;

			// The bars roll only while the HUD is visible. The button texture is still updated by
			// the call at the end.
			if (Visible == true)
			{
				if (Settings.RollQuickBar == true)
				{
					quickBar.Roll(true);
				}

				actionBar.Roll(true);
			}
		}
		else
		{
			actionType = HudActionType.None;
			actionTarget = null;

			if (Visible == true)
			{
				quickBar.Roll(false);
				actionBar.Roll(false);
			}
		}

		UpdateActionButton(actionType);
	}

	public bool AdvertiseAction(HudActionType type, bool showDuringCombat, GameObject target = null)
	{
		// A held target blocks non-None requests from other objects, and a null target counts as
		// different. For example, if door A holds the button, chest B asking for OpenChest gets
		// false. Any None request passes this guard.
		if (type != HudActionType.None && actionTarget != null && actionTarget != target)
		{
			return false;
		}

		bool isSet = false;

		if (IsAdvertisedActionAllowed(type, showDuringCombat) == true)
		{
			actionType = type;
			actionTarget = target;
			UpdateActionButton(type);

			isSet = true;
		}

		// In combat, a None request restores the Attack button through SetCombat, even when the
		// request itself was not allowed.
		if (isInCombat == true && type == HudActionType.None)
		{
			SetCombat(isInCombat);
		}

		// True only when the action replaced the current one.
		return isSet;
	}

	/// <summary>
	/// Out of combat, every action is allowed. In combat, an action is allowed only with
	/// showDuringCombat, or in stealth mode for the trap, chest, door and lockpick actions.
	/// Example: Talk in stealth combat without the flag is refused.
	/// </summary>
	private bool IsAdvertisedActionAllowed(HudActionType actionType, bool showDuringCombat)
	{
		bool isAllowed = false;

		if (isInCombat == false)
		{
			isAllowed = true;
		}
		else
		{
			if (showDuringCombat == true)
			{
				isAllowed = true;
			}
			else
			{
				if (Player.Character.CombatMode == CombatModeType.Stealth)
				{
					if (actionType == HudActionType.Disarm ||
					    actionType == HudActionType.OpenChest ||
					    actionType == HudActionType.UnlockChest ||
					    actionType == HudActionType.OpenDoor ||
					    actionType == HudActionType.UnlockDoor ||
					    actionType == HudActionType.Lockpick)
					{
						isAllowed = true;
					}
				}
			}
		}

		return isAllowed;
	}

	private void UpdateActionButton(HudActionType actionType)
	{
		// Outside Normal mode nothing changes, so an action set in Companion or Pet mode appears
		// only on a later call.
		if (Mode != HudModeType.Normal)
		{
			return;
		}

		// Button visibility changes only while the HUD is visible, but the texture below is
		// updated either way.
		if (Visible == true)
		{
			actionButton.gameObject.SetActive(actionType == HudActionType.None ? false : true);
		}

		if (actionType == HudActionType.None)
		{
			// None hides the button and drops its texture whatever the visibility.
			actionButton.gameObject.SetActive(false);
			actionButton.texture = null;
		}
		else if (actionType == HudActionType.Attack)
		{
			actionButton.texture = actionButtonAttackTexture;
		}
		else if (actionType == HudActionType.Talk)
		{
			actionButton.texture = actionButtonTalkTexture;

			// A Talk target without a Character component shows the examine texture instead.
			if (actionTarget != null)
			{
				Character character = actionTarget.GetComponent(typeof(Character)) as Character;

				if (character == null)
				{
					actionButton.texture = actionButtonExamineTexture;
				}
			}
		}
		else if (actionType == HudActionType.OpenDoor)
		{
			actionButton.texture = actionButtonDoorTexture;
		}
		else if (actionType == HudActionType.OpenChest)
		{
			actionButton.texture = actionButtonChestTexture;
		}
		else if (actionType == HudActionType.UnlockChest || actionType == HudActionType.UnlockDoor)
		{
			// Lockpick has no branch here, so it keeps whatever texture the button already had.
			actionButton.texture = actionButtonUnlockTexture;
		}
		else if (actionType == HudActionType.Pickup)
		{
			actionButton.texture = actionButtonPickupTexture;
		}
		else if (actionType == HudActionType.Examine)
		{
			actionButton.texture = actionButtonExamineTexture;
		}
		else if (actionType == HudActionType.Use)
		{
			actionButton.texture = actionButtonUseTexture;
		}
		else if (actionType == HudActionType.Disarm)
		{
			actionButton.texture = actionButtonDisarmTexture;
		}
	}

	public void PostSpell(SpellType spellID, int side, int slot)
	{
		actionBar.SetSpell(spellID, side, slot);
	}

	public void PostAttack(AttackType attackID, int side, int slot)
	{
		actionBar.SetAttack(attackID, side, slot);
	}

	/// <summary>
	/// Only whether name is null matters. Its text is not used.
	/// </summary>
	public void PostCompanion(string name)
	{
		if (name != null)
		{
			companionHealthGauge.Show(true);
		}
		else
		{
			companionHealthGauge.Show(false);
		}
	}

	public void PostPet(string name)
	{
		if (name != null)
		{
			petHealthGauge.Show(true);
		}
		else
		{
			petHealthGauge.Show(false);
		}
	}

	/// <summary>
	/// Only a chain count of exactly 3 shows the icon and attack button. Any other count hides
	/// both.
	/// </summary>
	public void PostAttackChain(int n)
	{
		if (n == 3)
		{
			chainAttack3Icon.gameObject.SetActive(true);
			attackButton.gameObject.SetActive(true);
		}
		else
		{
			chainAttack3Icon.gameObject.SetActive(false);
			attackButton.gameObject.SetActive(false);
		}
	}

	public void PostLevelup(bool isVisible)
	{
		levelupMarker.Show(isVisible);
	}

	/// <summary>
	/// Both parameters are ignored. The near-death state is read directly, and a 0.25 second fade
	/// starts only when the background's visibility has to change, so repeated calls do not restart
	/// a fade.
	/// </summary>
	public void PostBackground(HudBackgroundType backgroundType, bool isVisible)
	{
		if (Player.Character.GetIsNearDeath())
		{
			if (deathBackground.Visible == false)
			{
				deathBackground.FadeIn(0.25f);
			}
		}
		else
		{
			if (deathBackground.Visible == true)
			{
				deathBackground.FadeOut(0.25f);
			}
		}
	}

	public void PostPortrait(Texture picture)
	{
		playerHealthGauge.SetPortrait(picture);
	}

	public void PlaySound(AudioClip sound)
	{
		mySoundPool.Play(sound);
	}

	public void DisplayMessage(string text, HudMessageType priority)
	{
		messageLine.DisplayMessage(text, null, priority);
	}

	public void DisplayMessage(string text, AudioClip sound, HudMessageType priority)
	{
		messageLine.DisplayMessage(text, sound, priority);
	}

	public void DisplayStatusMessage(string text)
	{
		statusLine.DisplayMessage(text);
	}

	public void DisplayCompanionMessage(string msg, AudioClip sound)
	{
		DisplayMessage(msg, sound, HudMessageType.Popup);
	}

	public void FlashPortrait()
	{
		playerHealthGauge.Flash();
	}

	public void FlashCompanionPortrait()
	{
		companionHealthGauge.Flash();
	}

	public void FlashPetPortrait()
	{
		petHealthGauge.Flash();
	}

	public void UpdateHealthBar(int currentHealthPoints, int maximumHealthPoints)
	{
		playerHealthGauge.UpdateHealth(currentHealthPoints, maximumHealthPoints);
		// Each health update re-checks whether the death background should fade in or out.
		PostBackground(HudBackgroundType.Death, Player.Character.GetIsNearDeath());
	}

	public void UpdateManaBar(int currentManaPoints, int maximumManaPoints)
	{
		// The action bar is redrawn before the gauge on every mana change.
		actionBar.Draw();
		playerHealthGauge.UpdateMana(currentManaPoints, maximumManaPoints);
	}

	public void UpdateCompanionHealth(int currentHealthPoints, int maximumHealthPoints)
	{
		companionHealthGauge.UpdateHealth(currentHealthPoints, maximumHealthPoints);
	}

	public void UpdatePetHealth(int currentHealthPoints, int maximumHealthPoints)
	{
		petHealthGauge.UpdateHealth(currentHealthPoints, maximumHealthPoints);
	}

	public void Death()
	{
		ActionBar.Show(false);
		QuickBar.Show(false);

		// SetActive acts only while Visible, so on a hidden HUD only the bars are hidden here.
		SetActive(false);

		// Death music is requested only when a level is loaded.
		if (Level.CurrentLevel != null)
		{
			Level.CurrentLevel.MusicPlay(MusicType.Combat, deathMusic, 0.10f);
		}
	}

	public void Clear()
	{
		// Out of combat the action is cleared. In stealth combat it is reset to Attack. In other
		// combat modes the current action is left as it is. Both message lines are always cleared.
		if (Player.Character.Combat == false)
		{
			actionType = HudActionType.None;
			actionTarget = null;

			UpdateActionButton(actionType);
		}
		else if (Player.Character.Combat == true && Player.Character.CombatMode == CombatModeType.Stealth)
		{
			actionType = HudActionType.Attack;
			actionTarget = null;

			UpdateActionButton(actionType);
		}

		messageLine.Clear();
		statusLine.Clear();
	}

	public void BlankScreen(bool b)
	{
		// Blanking hides the HUD and shows the overlay fully opaque. Passing false shows the HUD
		// again, which a cutscene can refuse, and hides the overlay.
		Visible = !b;

		guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, 1.0f);
		guiTexture.enabled = b;
	}

	public void DimScreen(bool b)
	{
		// Same as BlankScreen but with the overlay partly transparent.
		Visible = !b;

		guiTexture.color = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, 0.425f);
		guiTexture.enabled = b;
	}

	public float FadeToBlack()
	{
		float duration = 1.0f;

		// No fade starts while the overlay is already enabled by a blank, a dim or a fade, yet the
		// caller still receives the wait time.
		if (guiTexture.enabled == false)
		{
			StartCoroutine(FadeToBlackCoroutine(duration));
		}

		// Returns 0.75 for the 1.0 duration, so callers can act slightly before the fade ends.
		return duration - 0.25f;
	}

	IEnumerator FadeToBlackCoroutine(float duration)
	{
		Visible = false;

		guiTexture.enabled = true;

		// The step is based on the fixed timestep but is applied once per rendered frame. For
		// example, with a fixedDeltaTime of 0.02 the step is 0.02, and the loop takes 25 frames to
		// reach 0.5, whatever the frame rate.
		float deltaTime = Time.fixedDeltaTime / duration;
		float t = 0.00f;

		// Alpha stops at about 0.5, possibly a little above, so the overlay is not fully opaque.
		while (t < 0.50f)
		{
			t += deltaTime;

			Color newColor = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, t);

			guiTexture.color = newColor;
			yield return null;
		}
	}

	public float FadeFromBlack()
	{
		float duration = 1.0f;

		// Unlike FadeToBlack, this always starts the coroutine, whatever the overlay's state.
		StartCoroutine(FadeFromBlackCoroutine(duration));

		return duration;
	}

	IEnumerator FadeFromBlackCoroutine(float duration)
	{
		Visible = false;

		guiTexture.enabled = true;

		float deltaTime = Time.fixedDeltaTime / duration;
		// Starts from 0.5 regardless of the current alpha and steps down the same way the fade to
		// black steps up.
		float t = 0.50f;

		while (t > 0.00f)
		{
			t -= deltaTime;

			Color newColor = new Color(guiTexture.color.r, guiTexture.color.g, guiTexture.color.b, t);

			guiTexture.color = newColor;
			yield return null;
		}

		// The HUD is shown again, which a cutscene can refuse, and the overlay is turned off.
		Visible = true;
		guiTexture.enabled = false;
	}

	/// <summary>
	/// Type 0 gives smoothstep, a positive type eases in with 1 - cos, and a negative type eases
	/// out with sin. Example: at t = 0.5, a positive type gives about 0.293 and a negative type
	/// about 0.707.
	/// </summary>
	private float GetFadeEaseValue(int type, float t)
	{
		if (type == 0)
		{
			return Mathf.SmoothStep(0.00f, 1.00f, t);
		}
		else if (type > 0)
		{
			return Mathf.Lerp(0.00f, 1.00f, 1.00f - Mathf.Cos(t * Mathf.PI * 0.5f));
		}
		else if (type < 0)
		{
			return Mathf.Lerp(0.00f, 1.00f, Mathf.Sin(t * Mathf.PI * 0.5f));
		}
		else
		{
			return t;
		}
	}

#region Touch Event Handlers

	/// <summary>
	/// The first button that contains the touch wins, so the order of the tests below sets
	/// priority. In Normal mode each hit returns straight away.
	/// </summary>
	public void HandleClick(Touch touch)
	{
		bool isClicked = true;

		if (hudMode == HudModeType.Normal)
		{
			// With Attack advertised, the action button is skipped here, because HandleTap and
			// HandleHold handle it.
			if (actionType != HudActionType.Attack && actionButton.gameObject.activeInHierarchy == true)
			{
				if (actionButton.GetScreenRect().Contains(touch.position) == true)
				{
					OnActionButtonClick();
					return;
				}
			}

			// check for lower priority buttons
			if (attackButton.gameObject.activeInHierarchy == true)
			{
				if (attackButton.GetScreenRect().Contains(touch.position) == true)
				{
					OnAttackButtonClick();
					return;
				}
			}

			if (playerHealthGauge.GetScreenRect().Contains(touch.position) == true)
			{
				OnCharacterPortraitClick();
				return;
			}

			if (Party.Companion != null)
			{
				if (companionHealthGauge.GetScreenRect().Contains(touch.position))
				{
					OnCompanionPortraitClick();
					return;
				}
			}

			if (Party.Pet != null)
			{
				if (petHealthGauge.GetScreenRect().Contains(touch.position))
				{
					OnPetPortraitClick();
					return;
				}
			}

			if (levelupButton.gameObject.activeInHierarchy == true)
			{
				if (levelupButton.GetScreenRect().Contains(touch.position) == true)
				{
					OnLevelupButtonClick();
					return;
				}
			}

			if (Settings.DebugMode == true)
			{
				if (debugButton.GetScreenRect().Contains(touch.position) == true)
				{
					OnDebugButtonClick();
					return;
				}
			}

			if (actionBarButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionBarClick();
				return;
			}

			if (actionSlot1Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionSlotClick(actionSlot1Button.transform);
				return;
			}

			if (actionSlot2Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionSlotClick(actionSlot2Button.transform);
				return;
			}

			if (actionSlot3Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionSlotClick(actionSlot3Button.transform);
				return;
			}

			if (actionSlot4Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionSlotClick(actionSlot4Button.transform);
				return;
			}

			if (actionSlot5Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionSlotClick(actionSlot5Button.transform);
				return;
			}

			if (actionSlot6Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionSlotClick(actionSlot6Button.transform);
				return;
			}

			if (actionBarToggleButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionBarToggleClick();
				return;
			}

			if (quickBarButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnQuickBarClick();
				return;
			}

			// Quick slots 1, 5 and 6 are null-checked, so they may be left unassigned. Slots 2 to
			// 4 must be set.
			if (quickSlot1Button != null)
			{
				if (quickSlot1Button.GetScreenRect().Contains(touch.position) == true)
				{
					OnQuickSlotClick(quickSlot1Button.transform);
					return;
				}
			}

			if (quickSlot2Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnQuickSlotClick(quickSlot2Button.transform);
				return;
			}

			if (quickSlot3Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnQuickSlotClick(quickSlot3Button.transform);
				return;
			}

			if (quickSlot4Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnQuickSlotClick(quickSlot4Button.transform);
				return;
			}

			if (quickSlot5Button != null)
			{
				if (quickSlot5Button.GetScreenRect().Contains(touch.position) == true)
				{
					OnQuickSlotClick(quickSlot5Button.transform);
					return;
				}
			}

			if (quickSlot6Button != null)
			{
				if (quickSlot6Button.GetScreenRect().Contains(touch.position) == true)
				{
					OnQuickSlotClick(quickSlot6Button.transform);
					return;
				}
			}

			isClicked = false;
		}
		else if (hudMode == HudModeType.Companion)
		{
			// Only the mode, talk and portrait buttons respond. A portrait hit toggles back to
			// Normal mode.
			if (companionMode1Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnCompanionModeClick(Party.Companion, CompanionModeType.Attack);
			}
			else if (companionMode2Button.GetScreenRect().Contains(touch.position) == true)
			{
				OnCompanionModeClick(Party.Companion, CompanionModeType.Support);
			}
			else if (companionTalkButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnCompanionTalkClick(Party.Companion);
			}
			else if (companionHealthGauge.GetScreenRect().Contains(touch.position) == true)
			{
				OnCompanionPortraitClick();
			}
			else
			{
				isClicked = false;
			}
		}
		else if (hudMode == HudModeType.Pet)
		{
			if (petTalkButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnPetTalkClick(Party.Pet);
			}
			else if (petHealthGauge.GetScreenRect().Contains(touch.position) == true)
			{
				OnPetPortraitClick();
			}
			else
			{
				isClicked = false;
			}
		}

		// In Normal mode every hit has already returned, so only Companion and Pet mode hits reach
		// this call.
		if (isClicked == true)
		{
			myTouchManager.RemoveFingerFromCache(touch.fingerId);
		}
	}

	public void HandleHold(Touch touch)
	{
		// Holding the action button while it shows Attack starts defending, and the touch is
		// registered as held with the touch manager.
		if (actionType == HudActionType.Attack && actionButton.gameObject.activeInHierarchy == true)
		{
			if (actionButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionButtonHeld();
				myTouchManager.SetHeldTouch(touch);
			}
		}
	}

	public void HandleRelease(Touch touch)
	{
		// Any release while Attack is advertised ends defending, with no position check.
		if (actionType == HudActionType.Attack)
		{
			OnActionButtonRelease();
		}
	}

	public void HandlePinch(Touch[] pinch)
	{
		if (Game.Paused == false)
		{
			// Compares the finger separation now with the separation one frame earlier. Example:
			// 200 px now and 180 px before gives 20 × deltaTime, about 0.33 at 60 fps. Spreading
			// the fingers gives a positive value and pinching a negative one.
			Vector2 posCurrent = pinch[0].position - pinch[1].position;
			Vector2 posPrev = (pinch[0].position - pinch[0].deltaPosition) - (pinch[1].position - pinch[1].deltaPosition);

			float dZoom = (posCurrent.magnitude - posPrev.magnitude) * Time.deltaTime;

			Player.Camera1.Zoom(dZoom);
		}
	}

	public void HandleSwipe(WindowFinger f)
	{
		if (Game.Paused == false)
		{
			// The swipe is fed each frame while the finger moves. When it ends, the swipe is
			// closed with the finger's flick flag.
			if (f.ended == false)
			{
				movementData.ProcessSwipe(f.touch);
			}

			// check for flick
			if (f.ended == true)
			{
				movementData.EndSwipe(f.flick);
			}
		}
	}

	public void RemoveSwipe()
	{
		// Closes any swipe in progress with no flick.
		movementData.EndSwipe(false);
	}

	public void HandleTap(Touch touch)
	{
		// action button 'attack' can be activated by a tap of the finger
		if (actionType == HudActionType.Attack && actionButton.gameObject.activeInHierarchy == true)
		{
			if (actionButton.GetScreenRect().Contains(touch.position) == true)
			{
				OnActionButtonTap();

				return;
			}
		}

		Camera camera = Camera.main;
		if (camera != null)
		{
			Ray ray = camera.ScreenPointToRay(touch.position);
			RaycastHit hitInfo;
			// Rays reach at most 100 units from the main camera. A miss does nothing.
			if (Physics.Raycast(ray, out hitInfo, 100))
			{
				if (hudMode == HudModeType.Normal)
				{
					// target enemy
					if (hitInfo.transform.gameObject.layer == Constants.LAYER_ENEMY)
					{
						// Enemies receive an EventTouch message. A receiver is not required.
						hitInfo.transform.gameObject.SendMessage("EventTouch", SendMessageOptions.DontRequireReceiver);
					}
					else
					{
						// simulate a click of the joystick
						// to move character to location
						bool movement = Settings.TouchMovement;

						if (movement == true)
						{
							// Tap-to-move works only when the touch is not over the joystick, an
							// active action button, or an existing companion or pet button, and
							// only while the move joystick is idle.
							if (IsTouchInValidArea(touch) == true && myTouchManager.IsMoveJoystickActive() == false)
							{
								Vector3 targetLocation = hitInfo.point;
								if (hitInfo.transform.gameObject.layer == Constants.LAYER_TRAP)
								{
									// stop short of the trap by the disarm range
									Trap trap = (Trap) hitInfo.transform.gameObject.transform.parent.gameObject.GetComponent(typeof(Trap));
									if (trap.Visible == true)
									{
										Vector3 boundingFactor = trap.transform.position - Player.Transform1.position;
										// The target is pulled back along the line from the player
										// to the trap. Example: a trap 5 units away with a disarm
										// range of 2 gives a target 3 units toward it. Within
										// range, the result is the player's position.
										float range = Mathf.Max(0.00f, boundingFactor.magnitude - Constants.TRAP_DISARM_RANGE);
										boundingFactor.Normalize();
										boundingFactor *= range;

										targetLocation = Player.Transform1.position + boundingFactor;
									}
								}

								Player.Camera1.CancelZoom();
								Player.Character.ActionMove(targetLocation);
							}
						}
					}
				}
				else if (hudMode == HudModeType.Companion)
				{
					// target enemy
					if (hitInfo.transform.gameObject.layer == Constants.LAYER_ENEMY)
					{
						// Enemy hits without a Combatant component do nothing, and the mode stays
						// Companion.
						Combatant target = (Combatant) hitInfo.transform.gameObject.GetComponent(typeof(Combatant));

						if (target != null)
						{
							Party.Companion.CommandAttack(target);

							HudTouchMarker indicator;
							indicator = (HudTouchMarker) transform.Find("TouchMarker").GetComponent(typeof(HudTouchMarker));
							indicator.MarkEnemy(touch.position);

							// The portrait click returns the HUD to Normal mode after each order.
							OnCompanionPortraitClick();
						}
					}
					else
					{
						Party.Companion.CommandMoveTo(hitInfo.point);

						HudTouchMarker indicator;
						indicator = (HudTouchMarker) transform.Find("TouchMarker").GetComponent(typeof(HudTouchMarker));
						indicator.MarkLocation(touch.position);

						OnCompanionPortraitClick();
					}
				}
				else if (hudMode == HudModeType.Pet)
				{
					// target enemy
					if (hitInfo.transform.gameObject.layer == Constants.LAYER_ENEMY)
					{
						Combatant target = (Combatant) hitInfo.transform.gameObject.GetComponent(typeof(Combatant));

						if (target != null)
						{
							Party.Pet.CommandAttack(target);

							HudTouchMarker indicator;
							indicator = (HudTouchMarker) transform.Find("TouchMarker").GetComponent(typeof(HudTouchMarker));
							indicator.MarkEnemy(touch.position);

							OnPetPortraitClick();
						}
					}
					else
					{
						Party.Pet.CommandMoveTo(hitInfo.point);

						HudTouchMarker indicator;
						indicator = (HudTouchMarker) transform.Find("TouchMarker").GetComponent(typeof(HudTouchMarker));
						indicator.MarkLocation(touch.position);

						OnPetPortraitClick();
					}
				}
			}
		}
	}

#endregion

#region Button Actions

	private void OnActionButtonClick()
	{
		// A non-Attack action with no target is cleared instead of carried out.
		if (actionType != HudActionType.Attack && actionTarget == null)
		{
			AdvertiseAction(HudActionType.None, false, null);
			return;
		}

		if (actionType == HudActionType.Talk)
		{
			StartCoroutine(Player.Character.ActionStartConversation(actionTarget));
		}
		else if (actionType == HudActionType.OpenChest || actionType == HudActionType.UnlockChest)
		{
			StartCoroutine(Player.Character.ActionOpenContainer(actionTarget));
		}
		else if (actionType == HudActionType.OpenDoor || actionType == HudActionType.UnlockDoor)
		{
			StartCoroutine(Player.Character.ActionOpenDoor(actionTarget));
		}
		else if (actionType == HudActionType.Pickup)
		{
			// Pickup opens its target the same way as a chest.
			StartCoroutine(Player.Character.ActionOpenContainer(actionTarget));
		}
		else if (actionType == HudActionType.Examine)
		{
			StartCoroutine(Player.Character.ActionExamine(actionTarget));
		}
		else if (actionType == HudActionType.Use)
		{
			StartCoroutine(Player.Character.ActionUse(actionTarget));
		}
		else if (actionType == HudActionType.Disarm)
		{
			StartCoroutine(Player.Character.ActionDisarmTrap(actionTarget));
		}
	}

	private void OnActionButtonHeld()
	{
		if (actionType == HudActionType.Attack)
		{
			// The texture changes only when ActionDefend reports success. The release below
			// mirrors this.
			if (Player.Character.ActionDefend(true) == true)
			{
				actionButton.texture = actionButtonDefendTexture;
			}
		}
	}

	private void OnActionButtonRelease()
	{
		if (actionType == HudActionType.Attack)
		{
			if (Player.Character.ActionDefend(false) == true)
			{
				actionButton.texture = actionButtonAttackTexture;
			}
		}
	}

	private void OnActionButtonTap()
	{
		if (actionType == HudActionType.Attack)
		{
			Player.Character.ActionAttack(null, false);
		}
	}

	private void OnActionBarClick()
	{
		actionBar.Roll(true);
	}

	private void OnActionBarToggleClick()
	{
		PlaySound(Player.GUI.guiSoundClickButton);
		actionBar.Toggle();
	}

	private void OnActionSlotClick(Transform button)
	{
		HudActionSlot slot = (HudActionSlot) button.GetComponent(typeof(HudActionSlot));
		slot.Use();
	}

	private void OnQuickSlotClick(Transform button)
	{
		HudQuickSlot slot = (HudQuickSlot) button.GetComponent(typeof(HudQuickSlot));
		slot.Use();
	}

	private void OnQuickBarClick()
	{
		quickBar.Roll(true);
	}

	private void OnCharacterPortraitClick()
	{
		Player.Character.ActionOpenInventory();
		Player.Inventory.SortInventory();

		PlaySound(Player.GUI.guiSoundOpenWindow);
		Player.GUI.ShowInventoryWindow();
	}

	private void OnPetPortraitClick()
	{
		PlaySound(Player.GUI.guiSoundClickButton);

		if (Party.Pet != null)
		{
			movementData.Reset();

			// From Companion mode this also yields Normal. Movement is reset first so that a swipe
			// in progress stops.
			hudMode = (hudMode == HudModeType.Normal ? HudModeType.Pet : HudModeType.Normal);
			petHealthGauge.Tap();
		}
	}

	private void OnPetTalkClick(Character c)
	{
		PlaySound(Player.GUI.guiSoundClickButton);

		// Talking always returns the HUD to Normal mode.
		hudMode = HudModeType.Normal;

		petHealthGauge.TapTalk(c);
	}

	private void OnCompanionPortraitClick()
	{
		PlaySound(Player.GUI.guiSoundOpenWindow);

		if (Party.Companion != null)
		{
			movementData.Reset();

			hudMode = (hudMode == HudModeType.Normal ? HudModeType.Companion : HudModeType.Normal);
			companionHealthGauge.Tap();
		}
	}

	private void OnCompanionModeClick(Companion c, CompanionModeType n)
	{
		PlaySound(Player.GUI.guiSoundClickButton);

		hudMode = HudModeType.Normal;
		companionHealthGauge.TapMode(c, n);
	}

	private void OnCompanionTalkClick(Character c)
	{
		PlaySound(Player.GUI.guiSoundClickButton);

		hudMode = HudModeType.Normal;
		companionHealthGauge.TapTalk(c);
	}

	// used for combat only
	private void OnAttackButtonClick()
	{
		Player.Character.ActionAttack(null, true);
	}

	private void OnLevelupButtonClick()
	{
		PlaySound(Player.GUI.guiSoundOpenWindow);
		Player.GUI.ShowCharacterSheetWindow();
	}

	private void OnDebugButtonClick()
	{
		Player.GUI.ShowDebugWindow(true);
	}

#endregion

	/// <summary>
	/// The joystick always blocks. The action button blocks only while active, and the companion
	/// and pet buttons only while those party members exist.
	/// </summary>
	public bool IsTouchInValidArea(Touch touch)
	{
		if (IsTouchOnButton(joystickButton, touch))
		{
			return false;
		}

		if (actionButton.gameObject.activeInHierarchy == true)
		{
			if (IsTouchOnButton(actionButton, touch))
			{
				return false;
			}
		}

		if (Party.Companion != null && IsTouchOnButton(companionButton, touch))
		{
			return false;
		}

		if (Party.Pet != null && IsTouchOnButton(petButton, touch))
		{
			return false;
		}

		return true;
	}

	private bool IsTouchOnButton(GUITexture texture, Touch touch)
	{
		int padding = WindowStyle.Padding * 2;

		// A negative pixelInset offset is measured from the right or top edge, so it is converted
		// to a distance from the left and bottom.
		float z = texture.pixelInset.x < 0.0f ? Screen.width + texture.pixelInset.x : texture.pixelInset.x;
		float w = texture.pixelInset.y < 0.0f ? Screen.height + texture.pixelInset.y : texture.pixelInset.y;

		// The rectangle uses a top-left origin and grows by 2 × Padding on each side. Example: on
		// a 1280×720 screen with Padding 4, an inset of (-200, 20, 100, 100) becomes x 1072, y
		// 592, and a size of 116×116.
		Rect rect = new Rect(z - padding, Screen.height - w - padding - texture.pixelInset.height, texture.pixelInset.width + padding * 2, texture.pixelInset.height + padding * 2);

		// Touch y is flipped to match the rectangle's top-left origin. In the example, a touch at
		// (1100, 50) becomes (1100, 670), which lies inside.
		return rect.Contains(new Vector2(touch.position.x, Screen.height - touch.position.y));
	}

	public bool IsTouchOnMoveJoystick(Touch touch)
	{
		return IsTouchOnButton(joystickButton, touch);
	}
}

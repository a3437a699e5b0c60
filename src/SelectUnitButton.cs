/*
 * Drives one unit-choice button on a selection screen. A press in OnBegin stores the button in the
 * static SelectedObject/SelectedType. Each frame LateUpdate refreshes the lock state, shows the
 * cursor and description while selected, and turns a held press that moves far enough into a drag.
 * A drag instantiates a copy of this GameObject in clone mode, which MoveDrag moves with the
 * mouse; on release EndDrag commits the type to the copy's LinkedSelected, passes the drop point
 * to the UICharacter body and destroys the copy. The static AnyDrag flag lets every other button
 * grey out or take hover emphasis while a drag runs.
 */
using System;
using UnityEngine;

public class SelectUnitButton : MonoBehaviour
{
	public enum DisplayMode
	{
		Cost = 0,
		Level = 1,
		Num = 2
	}

	/// <summary>
	/// Minimum mouse travel, in Input.mousePosition pixels from mDragBasePoint, before a held press
	/// on a selected button starts a drag.
	/// </summary>
	public const float ConstDragLength = 22f;

	public charaBase.NiwatoriType Type;

	public tk2dButton MyButton;

	public tk2dSprite MyDragIcon;

	public GameObject MyAnchor;

	public bool Clone;

	public SelectUnitSelected LinkedSelected;

	public SelectUnitDesc LinkedDesc;

	public tk2dTextMesh TextDetail;

	public tk2dSprite LockIcon;

	public GameObject CursorIcon;

	public static SelectUnitButton SelectedObject;

	/// <summary>
	/// Shared by every instance; isSelected matches on this type, so all undecided buttons of the
	/// pressed type count as selected, not just the pressed one.
	/// </summary>
	public static charaBase.NiwatoriType SelectedType;

	/// <summary>
	/// Set by BeginDragMode and cleared by EndDrag, and read by all buttons in LateUpdate.
	/// </summary>
	public static bool AnyDrag = false;

	public bool DragMode;

	public DisplayMode DisplayType;

	public bool MouseOverEmp;

	/// <summary>
	/// Non-null only between BeginDragMode and EndDrag.
	/// </summary>
	private GameObject mCopyObject;

	private BoxCollider mCopyCollider;

	private tk2dSprite MySprite;

	private bool InitializeFlag;

	private bool ButtonEnable;

	private bool DragIconEnable;

	private bool Decided;

	public bool Locked;

	public bool LockedEx;

	public Shop.ShopItemID MyShopID;

	public bool Selected;

	private Vector3 mDragBasePoint;

	/// <summary>
	/// Armed when a press newly selects a valid character, so LateUpdate can start a drag without a
	/// second press.
	/// </summary>
	private bool mDirectDragEnable;

	private UICharacter UIBody;

	private void Awake()
	{
		MyButton = GetComponent<tk2dButton>();
		if (MyButton)
		{
			MyButton.ButtonDownEvent += OnBegin;
		}
		MySprite = GetComponent<tk2dSprite>();
		mCopyCollider = GetComponent<BoxCollider>();
		InitializeFlag = true;
		Clone = false;
		DragMode = false;
		LinkedSelected = null;
		Selected = false;
		mDirectDragEnable = false;
		SetEnableButton(true);
		SetEnableDragIcon(false);
		SetLocked(false);
		SetMouseOverEmp(false);
		SetDicided(false);
		InitializeFlag = false;
		// Set after the setup calls, so a first Setup calls ChangeDisplayMode(Num), which leaves
		// the text empty.
		DisplayType = DisplayMode.Num;
	}

	private void LateUpdate()
	{
		// Recomputed every frame; LockedEx forces the lock whatever the user's unlock data says.
		if (LockedEx)
		{
			SetLocked(true);
		}
		else
		{
			SetLocked(!UserData.Instance.isUnlockCharacter(Type));
		}
		// Can become true without a press on this button, when another button of the same Type was
		// pressed.
		bool nowSelected = isSelected();
		if (nowSelected && !Selected)
		{
			Selected = true;
		}
		if (Selected)
		{
			if (!SelectedObject || !nowSelected)
			{
				Selected = false;
			}
			else
			{
				if (mDirectDragEnable)
				{
					if (Input.GetMouseButton(0))
					{
						Vector3 dragOffset = Input.mousePosition - mDragBasePoint;
						// Example: press at (100,100); at (115,116) the offset is about 21.9, so
						// no drag yet; at (115,117) it is about 22.7, so the drag begins.
						if (dragOffset.magnitude >= ConstDragLength)
						{
							BeginDragMode();
							mDirectDragEnable = false;
						}
					}
					else
					{
						// Releasing before the threshold cancels the pending drag but keeps the
						// selection.
						mDirectDragEnable = false;
					}
				}
				ShowCursor();
				if (LinkedDesc)
				{
					LinkedDesc.Pop(Type, Locked || LockedEx, Shop.Instance.GetCost(MyShopID));
				}
			}
		}
		if (Decided)
		{
			SetDecidedColor();
		}
		if (!Clone)
		{
			bool mouseOverEmp = false;
			// Originals always hide the drag icon; only a clone turns it on, through SetCloneMode.
			SetEnableDragIcon(false);
			if (AnyDrag)
			{
				if (DragMode)
				{
					SetEnableButton(true);
					MoveDrag();
				}
				else if (MouseOverEmp)
				{
					// testHit returns false while the left button is held, so this is true only on
					// a frame with the button up.
					mouseOverEmp = isMouseOver();
					SetEnableColor(true);
				}
				else
				{
					SetEnableColor(false);
				}
			}
			else if (UIBody)
			{
				SetEnableButton(true);
			}
			else
			{
				SetEnableButton(true);
			}
			SetMouseOverEmp(mouseOverEmp);
		}
		else if (this.LinkedSelected != null)
		{
			// A clone is drawn at 0.125 alpha once it has a LinkedSelected, and at 0.5 otherwise.
			MySprite.color = new Color(1f, 1f, 1f, 0.125f);
		}
		else
		{
			MySprite.color = new Color(1f, 1f, 1f, 0.5f);
		}
	}

	/// <summary>
	/// Hooked to ButtonDownEvent in Awake. Decided buttons ignore presses; a press on an already
	/// selected button starts a drag, and any other press selects.
	/// </summary>
	private void OnBegin(tk2dButton source)
	{
		if (!Decided)
		{
			if (Selected)
			{
				BeginDragMode();
			}
			else
			{
				Library.soundPlay("sound_ok");
				// During the tutorial, the start step accepts no selection, and the select step
				// lets only the "L_Sword" button through. messageName comes from type.ToString()
				// in Setup.
				if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_START)
				{
					return;
				}
				if (Niwatower.tutoClass.getNowTutoRialType() == Tutorial.Tutorial_CharaSelType.CHARASEL_SEL_SOLZYA)
				{
					if (source.messageName == "L_Sword")
					{
						Niwatower.tutoClass.SetNowTutoRialType(Tutorial.Tutorial_CharaSelType.CHARASEL_SLIDE);
					}
					else
					{
						return;
					}
				}
				// Both paths select the button, but only a valid (non-Num, unlocked) type arms the
				// direct drag.
				if (isValidCharacter())
				{
					mDirectDragEnable = true;
					mDragBasePoint = Input.mousePosition;
					SelectedObject = this;
					SelectedType = Type;
					Selected = true;
				}
				else
				{
					mDirectDragEnable = false;
					SelectedObject = this;
					SelectedType = Type;
					Selected = true;
				}
			}
		}
	}

	/// <summary>
	/// Runs each frame on the dragging original; releasing the button ends the drag.
	/// </summary>
	private void MoveDrag()
	{
		if (Input.GetMouseButton(0))
		{
			if (mCopyObject)
			{
				Ray ray = Camera.mainCamera.ScreenPointToRay(Input.mousePosition);
				// The main camera's ray origin gives the world point under the cursor. The copy
				// keeps this button's z, then gets local z -1 as in BeginDragMode.
				Vector3 position = new Vector3(ray.origin.x, ray.origin.y, base.transform.position.z);
				mCopyObject.transform.position = position;
				Vector3 localPosition = mCopyObject.transform.localPosition;
				localPosition.z = -1f;
				mCopyObject.transform.localPosition = localPosition;
			}
			if (UIBody)
			{
				UIBody.OverTestUnit(this, Input.mousePosition);
			}
		}
		else
		{
			EndDrag();
		}
	}

	private void EndDrag()
	{
		// DragMode, the only path here, is set only after mCopyObject exists.
		SelectUnitButton copyButton = mCopyObject.GetComponent<SelectUnitButton>();
		if (copyButton)
		{
			if (copyButton.LinkedSelected)
			{
				copyButton.LinkedSelected.Setup(Type);
				copyButton.LinkedSelected.Commit();
			}
			if (UIBody)
			{
				UIBody.PushTestUnit(this, Input.mousePosition);
			}
		}
		UnityEngine.Object.DestroyObject(mCopyObject);
		mCopyObject = null;
		DragMode = false;
		AnyDrag = false;
	}

	public void OpenShop()
	{
		// A frame lock is checked before a unit lock; both dialogs offer MyShopID.
		if (LockedEx)
		{
			UIManager.Instance.CreateUIYesNoForShop(Language.Get("この出撃枠を開放するには"), MyShopID);
		}
		else if (Locked)
		{
			UIManager.Instance.CreateUIYesNoForShop(Language.Get("このユニットを開放するには"), MyShopID);
		}
	}

	private void BeginDragMode()
	{
		// LateUpdate also sets Locked whenever LockedEx is set, so a frame lock reaches OpenShop
		// too.
		if (Locked)
		{
			OpenShop();
		}
		else
		{
			// Stops a second copy during a drag and any drag of an empty or locked type.
			if (DragMode || !isValidCharacter())
			{
				return;
			}
			// The copy runs its own Awake, which resets its fields before SetCloneMode marks it as
			// a clone.
			mCopyObject = (GameObject)UnityEngine.Object.Instantiate(base.gameObject);
			if (mCopyObject)
			{
				mCopyObject.transform.parent = MyAnchor.transform;
				Vector3 localPosition = mCopyObject.transform.localPosition;
				localPosition.z = -1f;
				mCopyObject.transform.localPosition = localPosition;
				SelectUnitButton copyButton = mCopyObject.GetComponentInChildren<SelectUnitButton>();
				if (copyButton)
				{
					copyButton.SetCloneMode(this);
				}
				DragMode = true;
				AnyDrag = true;
			}
		}
	}

	public void Setup(UICharacter body, charaBase.NiwatoriType type)
	{
		bool firstSetup = false;
		// UpdateSpriteIds runs only on a second or later Setup.
		if (UIBody == null)
		{
			firstSetup = true;
		}
		UIBody = body;
		Type = type;
		if (MyButton)
		{
			MyButton.messageName = type.ToString();
			MyButton.buttonDownSprite = UICreateSlide.GetSpriteNameByNiwatoriType(type);
			MyButton.buttonUpSprite = UICreateSlide.GetSpriteNameByNiwatoriType(type);
			MyButton.buttonPressedSprite = UICreateSlide.GetSpriteNameByNiwatoriType(type);
			MyButton.name = type.ToString();
			if (!firstSetup)
			{
				MyButton.UpdateSpriteIds();
			}
			tk2dSprite sprite = MyButton.GetComponent<tk2dSprite>();
			if (sprite)
			{
				sprite.spriteId = UICreateSlide.GetSpriteIdByNiwatoriType(sprite, type);
			}
		}
		ChangeDisplayMode(DisplayType);
	}

	public bool isMouseOver()
	{
		return testHit(Input.mousePosition);
	}

	/// <summary>
	/// Raycasts from the button's view camera against its collider, up to 10 units. Returns false
	/// with no button or camera, or while the left mouse button is held.
	/// </summary>
	public bool testHit(Vector3 pos)
	{
		bool result = false;
		if (MyButton && !Input.GetMouseButton(0) && MyButton.viewCamera)
		{
			Ray ray = MyButton.viewCamera.ScreenPointToRay(pos);
			RaycastHit hitInfo;
			if (MyButton.collider.Raycast(ray, out hitInfo, 10f))
			{
				result = true;
			}
		}
		return result;
	}

	private void SetEnableButton(bool v)
	{
		// Does nothing while Locked, so a locked button keeps SetLocked's grey and ButtonEnable is
		// left unchanged.
		if (!Locked && MySprite)
		{
			if (v)
			{
				MyButton.enabled = true;
				if (!Decided)
				{
					MySprite.color = Color.white;
				}
				else
				{
					SetDecidedColor();
				}
			}
			else
			{
				MyButton.enabled = false;
				MySprite.color = Color.grey;
			}
			ButtonEnable = v;
		}
	}

	private void SetEnableColor(bool v)
	{
		if (!Locked && MySprite)
		{
			if (v)
			{
				if (!Decided)
				{
					MySprite.color = Color.white;
				}
				else
				{
					SetDecidedColor();
				}
			}
			else
			{
				MySprite.color = Color.grey;
			}
		}
	}

	private void SetEnableDragIcon(bool v)
	{
		if (MyDragIcon)
		{
			// Decided always hides the icon, yet DragIconEnable stores the requested value for
			// Show to restore.
			if (!Decided)
			{
				MyDragIcon.gameObject.active = v;
			}
			else
			{
				MyDragIcon.gameObject.active = false;
			}
			DragIconEnable = v;
		}
	}

	private void SetLocked(bool v)
	{
		// Locked changes only when LockIcon is assigned.
		if (LockIcon)
		{
			LockIcon.gameObject.active = v;
			Locked = v;
			if (v && MySprite)
			{
				MySprite.color = Color.grey;
			}
		}
	}

	public void SetFrameLocked(bool v)
	{
		LockedEx = v;
	}

	/// <summary>
	/// Turns the copy into a half-transparent trigger with a 1x1x64 collider and a visible drag
	/// icon.
	/// </summary>
	private void SetCloneMode(SelectUnitButton origin)
	{
		Clone = true;
		if (MySprite)
		{
			MySprite.color = new Color(1f, 1f, 1f, 0.5f);
			MySprite.scale = Vector3.one;
		}
		if (mCopyCollider)
		{
			mCopyCollider.isTrigger = true;
			mCopyCollider.center = Vector3.zero;
			mCopyCollider.size = new Vector3(1f, 1f, 64f);
		}
		SetEnableDragIcon(true);
	}

	private void SetDecidedColor()
	{
		if (MySprite)
		{
			MySprite.color = new Color(1f, 0.75f, 0.75f);
		}
	}

	public void Hide()
	{
		base.gameObject.SetActiveRecursively(false);
	}

	public void Show()
	{
		// SetActiveRecursively re-enables every child, so the stored button, icon and lock states
		// are applied again.
		base.gameObject.SetActiveRecursively(true);
		SetEnableButton(ButtonEnable);
		SetEnableDragIcon(DragIconEnable);
		SetLocked(Locked);
	}

	public void ChangeDisplayMode(DisplayMode mode)
	{
		string text = string.Empty;
		// A Num type, or a Num mode (which no case handles), leaves the text empty.
		if (Type != charaBase.NiwatoriType.Num)
		{
			switch (mode)
			{
			case DisplayMode.Cost:
				text = GetCost(Type);
				break;
			case DisplayMode.Level:
				text = GetLevel(Type);
				break;
			}
		}
		else
		{
			text = string.Empty;
		}
		if (TextDetail)
		{
			TextDetail.text = text;
			TextDetail.Commit();
		}
		DisplayType = mode;
	}

	public string GetCost(charaBase.NiwatoriType type)
	{
		string result = string.Empty;
		if (type != charaBase.NiwatoriType.Num)
		{
			int typeIndex = (int)type;
			// Indexes mDescList by the enum's integer value.
			result = StageManager.Instance.CharaDesc.mDescList[typeIndex].Getcost().ToString();
		}
		return result;
	}

	public string GetLevel(charaBase.NiwatoriType type)
	{
		string result = string.Empty;
		if (type != charaBase.NiwatoriType.Num)
		{
			// Reads this button's Type field; the parameter only rules out Num. A stored level of
			// 0 shows "Lv1".
			int level = StageManager.Instance.Setting.GetNiwatoriLevel(Type) + 1;
			result = "Lv" + level.ToString();
		}
		return result;
	}

	public bool isValidCharacter()
	{
		bool result = false;
		if (Type != charaBase.NiwatoriType.Num && !Locked)
		{
			result = true;
		}
		return result;
	}

	public void SetMouseOverEmp(bool v)
	{
		MouseOverEmp = v;
	}

	public void SetDicided(bool v)
	{
		Decided = v;
	}

	public void ShowCursor()
	{
		if (CursorIcon)
		{
			CursorIcon.transform.position = base.gameObject.transform.position;
			CursorIcon.SetActiveRecursively(true);
		}
	}

	public void HideCursor()
	{
		if (CursorIcon)
		{
			CursorIcon.SetActiveRecursively(false);
		}
	}

	private bool isSelected()
	{
		bool result = false;
		bool sameType = SelectedObject != null && Type == SelectedType;
		bool sameObject = SelectedObject != null && Type == SelectedType && SelectedObject.Equals(this);
		// A Num-type slot is selected only if it is the exact SelectedObject; any other type is
		// selected whenever its type matches and it is not Decided.
		if (Type == charaBase.NiwatoriType.Num && sameObject)
		{
			result = true;
		}
		else if (Type != charaBase.NiwatoriType.Num && sameType && !Decided)
		{
			result = true;
		}
		return result;
	}
}

using UnityEngine;

/// <summary>
/// Attaching this script to a panel allows you to drag it around.
/// </summary>

[RequireComponent(typeof(UIPanel))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/Interaction/Draggable Panel With Thresholds")]
public class UIDraggablePanelWithThresholds : UIDraggablePanel
{
	/// <summary>
	/// This is a per-axis dead zone, in world units, measured from the press point. For example,
	/// with thresholds.x = 0.1, horizontal moves under 0.1 from the press point leave x unchanged.
	/// </summary>
	public Vector2 thresholds;
	
	
	[HideInInspector]
	public Vector3 mLastScroll;
	[HideInInspector]
	public Vector3 mLastConstraint;
	
	private float m_StartYPos;
	
	public bool m_LockYFix		= true;
	
	public bool isAndroidGL1;
	
	public float minVal;
	
	
	
	/// <summary>
	/// Panel's clipping rect.
	/// </summary>
	
	public Vector4 clipRange { get { return mPanel.clipRange; } }
	
	
	
	
	
	
	#region Overrides
	
	
	Bounds mCachedBounds;
	bool mHasCachedBounds;
	
	/// <summary>
	/// Call this function when the input is first pressed or released.
	/// </summary>
	
	public override void Press (bool pressed)
	{
		// Bounds are captured at the first press and reused in every Drag, so later content
		// changes do not move the drag limits.
		if(!mHasCachedBounds)
		{
			mCachedBounds = bounds;
			mHasCachedBounds = true;
		}
		
		if (enabled && gameObject.active)
		{
			// Remove all touches in case this object gets disabled and re-enabled
			mTouches += (pressed ? 1 : -1);
			
			// Avoid unnecessary work
			mShouldMove = shouldMove;
			// Returning here also skips the release handling below. When the panel cannot move,
			// the pressed object never receives the forwarded press.
			if (!mShouldMove) return;
			
			// A new touch -- initialize the swipe
			mPressed = pressed;
			
			if (pressed)
			{
				// When a touch happens, stop the momentum
				mMomentum = Vector3.zero;
				mScroll = 0f;
				
				// Disable the spring movement
				DisableSpring();
				
				// Update the starting position
				mLastPos = mLastPress = UICamera.lastHit.point;
				
				// Remember the pressed object, so a tap can still reach it on release
				_pressCandidate = UICamera.currentTouch.pressed;
				
				// Create the plane to drag along
				mPlane = new Plane(mTrans.rotation * Vector3.back, mLastPos);
			}
			else if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect == DragEffect.MomentumAndSpring)
			{
				RestrictWithinBounds(false);
			}
			
			// On release, pass the press on to the object that was pressed
			if (!pressed && _pressCandidate != null)
			{
				// The candidate is cleared, so one press forwards at most one OnPress.
				ProcessPressCandidate();
				_pressCandidate = null;
			}
		}
	}
	
	
	
	/// <summary>
	/// Drag the object along the plane.
	/// </summary>
	
	public override void Drag (Vector2 delta)
	{
		// Hide the swipe hint once the user has swiped before
		if (PlayerPrefs.GetInt("Swipe") > 0)
		{
			// The first drag only sets the flag. From the second drag on, including in later
			// sessions because PlayerPrefs persists, the hint is hidden, and a Rotator must exist.
			Rotator rotator = (Rotator)FindObjectOfType(typeof(Rotator));
			rotator.cachedSwipe.gameObject.SetActiveRecursively(false);
		}
		
		PlayerPrefs.SetInt("Swipe", 1);

		if (mHasCachedBounds)
		{
			mBounds = mCachedBounds;
		}
		
		if (enabled && gameObject.active && mShouldMove)
		{
			// Set the touch type to drag
			UICamera.currentTouch.clickNotification = UICamera.ClickNotification.BasedOnDelta;
		
			
			
			// Create a ray that would go through the dragged point
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.currentTouch.pos);
			float dist = 0f;
			
			// If the dragged point gets intersected by the plane, mess around.
			if (mPlane.Raycast(ray, out dist))
			{
				Vector3 currentPos = ray.GetPoint(dist);
				Vector3 offset = currentPos - mLastPos;
				// s is the total displacement since the press, while offset is the per-frame step.
				// Once the total passes a threshold, every later step on that axis goes through.
				Vector3 s = mLastPress - currentPos;
				
				mLastPos = currentPos;
				

				if(Mathf.Abs(s.x)<thresholds.x)
				{
					offset.x = 0;
				}
				
				if(Mathf.Abs(s.y)<thresholds.y)
				{
					offset.y = 0;
				}
				
				// If we actually moved, mess around
				if (offset.x != 0f || offset.y != 0f)
				{
					// Adjust the momentum
					offset = mTrans.InverseTransformDirection(offset);
					offset.Scale(scale);
					offset = mTrans.TransformDirection(offset);
				}
				
				// Adjust the momentum
				mMomentum = Vector3.Lerp(mMomentum, mMomentum + offset * (0.01f * momentumAmount), 0.67f);
				
				// Move the panel
				MoveAbsolute(offset);
				
				// On the AndroidGL1 layout, restriction runs without checking clipping.
				if (isAndroidGL1)
				{
					if(restrictWithinPanel && dragEffect != DragEffect.MomentumAndSpring)
					{
						// Clearing the flag forces the bounds to be recalculated before
						// restricting.
						mCalculatedBounds = false;	
						RestrictWithinBounds(false);
					}
				}
				// Restrict the panel to within its bounds
				else if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None && dragEffect != DragEffect.MomentumAndSpring)
				{
					mCalculatedBounds = false;	
					RestrictWithinBounds(false);
				}
				
				if (offset.x != 0f || offset.y != 0f)
				{
					// The tap is cancelled only if the panel actually moved since the last drag
					// frame. A move that restriction blocked keeps the tap.
					if (!Mathf.Approximately(mLastScroll.x, mTrans.localPosition.x) || !Mathf.Approximately(mLastScroll.y, mTrans.localPosition.y))
					{
						InvalidateButtonPress();
						_pressCandidate = null;
					}
				}
				
				mLastScroll = mTrans.localPosition;
			}
		}
	}


	/// <summary>
	/// Sends the press to the pressed object, if the touch is still over it.
	/// </summary>
	public void ProcessPressCandidate()
	{
		// The press is forwarded only if the touch is still over the object that was pressed.
		if(UICamera.currentTouch.current != _pressCandidate)
			return;

		// Reactivate the button script :)

		UIImageButton imageButton = _pressCandidate.GetComponent<UIImageButton>();

		if (imageButton != null)
		{
			// The UIImageButton is enabled only while OnPress is delivered, and afterwards it is
			// always left disabled.
			imageButton.enabled = true;
		}

		UICamera.currentTouch.pressed.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);

		if (imageButton != null)
		{
			imageButton.enabled = false;
		}
	}	

	GameObject _pressCandidate;


	 void InvalidateButtonPress()
	{
		// Only the first GridBuilder found is told to ignore its next press.
		GridBuilder gridBuilder	= ( GridBuilder )FindObjectOfType( typeof(GridBuilder) );

		if ( gridBuilder != null )
		{
			gridBuilder.InvalidateNextPress();
		}

	}

	/// <summary>
	/// What happened to start!?! Cool huh?!
	/// </summary>
	protected override void Start()
	{
		base.Start();

		// A scene object with this name switches on the alternate layout and moves the panel to x
		// = -417, keeping y and z.
		GameObject anchor = GameObject.Find("Anchor-AndroidGL1");
		
		if(anchor != null)
		{
			isAndroidGL1 = true;
			transform.localPosition = new Vector3(-417f,transform.localPosition.y,transform.localPosition.z);
		}
		
		if(m_LockYFix)
		{
			
			// This is captured after the x shift. Update snaps y back to it every frame, which
			// cancels any vertical drag or spring.
			m_StartYPos = gameObject.transform.localPosition.y;
			
		}
	}
	
	void Update()
	{
		if(m_LockYFix)
		{
			if(m_StartYPos != gameObject.transform.localPosition.y)
				gameObject.transform.localPosition = new Vector3(transform.localPosition.x,m_StartYPos,transform.localPosition.z);
		}
	}
	
	/// <summary>
	/// Restrict the panel to be within the panel's bounds.
	/// </summary>
	
	public override bool RestrictWithinBounds (bool instant)
	{
		mLastConstraint = mPanel.CalculateConstrainOffset(bounds.min,bounds.max);
		
		// Offsets of 0.001 or less are treated as already within bounds.
		if (mLastConstraint.magnitude > 0.001f)
		{
			if (!instant && dragEffect == DragEffect.MomentumAndSpring)
			{
				// Spring back into place
				SpringPanel.Begin(mPanel.gameObject, mTrans.localPosition + mLastConstraint, 13f);
			}
			else
			{
				// Jump back into place
				MoveRelative(mLastConstraint);
				// An instant jump also stops the momentum, so the panel does not carry on past the
				// bounds.
				mMomentum = Vector3.zero;
				mScroll = 0f;
				
				
			}
			
			return true;
		}
		return false;
	}
	
	
	
	#endregion
	
	
}

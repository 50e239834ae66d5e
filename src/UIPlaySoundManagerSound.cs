/*
 * Plays an assigned clip through SoundManager when the chosen UI event fires on this object:
 * click, hover in or out, press or release, enable or disable, or an explicit Play call. Hover,
 * press and click sounds are gated by canPlay, which needs this component enabled and any UIButton
 * here enabled; enable, disable and Play sounds are not gated.
 */
using UnityEngine;
using net.mivonor;

[AddComponentMenu("NGUI/Interaction/Play Sound")]
public class UIPlaySoundManagerSound : MonoBehaviour
{
	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	
	/// <summary>
	/// Last hover or press state seen, shared by OnHover and OnPress; only tracked for the
	/// OnMouseOver and OnPress triggers, so a repeated event with the same state plays nothing.
	/// </summary>
	bool mIsOver = false;
	
	bool canPlay
	{
		get
		{
			if (!enabled)
				return false;
			UIButton btn = GetComponent<UIButton>();
			return (btn == null || btn.isEnabled);
		}
	}
	
	void OnEnable ()
	{
		if (trigger == Trigger.OnEnable) SoundManager.instance.PlaySound(audioClip);
	}
	
	void OnDisable ()
	{
		if (trigger == Trigger.OnDisable) SoundManager.instance.PlaySound(audioClip);
	}
	
	void OnHover (bool isOver)
	{
		if (trigger == Trigger.OnMouseOver)
		{
			if (mIsOver == isOver) return;
			mIsOver = isOver;
		}
		
		if (canPlay && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut)))
		{
			SoundManager.instance.PlaySound(audioClip);
		}
	}
	
	void OnPress (bool isPressed)
	{
		if (trigger == Trigger.OnPress)
		{
			if (mIsOver == isPressed) return;
			mIsOver = isPressed;
		}
		
		if (canPlay && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease)))
		{
			SoundManager.instance.PlaySound(audioClip);
		}
	}
	
	void OnClick ()
	{
		if (canPlay && trigger == Trigger.OnClick)
		{
			SoundManager.instance.PlaySound(audioClip);
		}
	}
	
	void OnSelect (bool isSelected)
	{
		// Selection acts as hover only when deselecting or under the controller scheme, so with
		// mouse or touch, selecting plays nothing while deselecting can play an OnMouseOut sound.
		if (canPlay && (!isSelected || UICamera.currentScheme == UICamera.ControlScheme.Controller))
			OnHover(isSelected);
	}
	
	public void Play()
	{
		SoundManager.instance.PlaySound(audioClip);
	}
	
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		/// <summary>
		/// No handler matches Custom; such a sound plays only through Play.
		/// </summary>
		Custom,
		OnEnable,
		OnDisable,
	}
}

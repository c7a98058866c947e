/*
 * Scene object for one board tile that forwards clicks to its UnitTable, shows focus and hint
 * highlights, and animates its removal. Its id and table position live in its UnitReference, so
 * setting them here changes that reference. A hint flashes the focus background until
 * "OnUnitConnected" or "PreHinting" fires. BeginDisappear waits, then shrinks the tile and fades
 * its background before destroying it.
 */
using System.Collections;
using UnityEngine;

public class Unit : MonoBehaviour
{
	private UnitReference _unitReference;
	
	public UnitReference UnitReference 
	{
		get
		{
			return _unitReference;
		}
		set
		{
			_unitReference = value;
		}
	}

	/// <summary>
	/// Reading or writing these before UnitReference is set throws, since they go straight to
	/// _unitReference.
	/// </summary>
	public int UnitID
	{
		get
		{
			return _unitReference.UnitID;
		}
		set
		{
			_unitReference.UnitID = value;
		}
	}
	public int TableX
	{
		get
		{
			return _unitReference.TableX;
		}
		set
		{
			_unitReference.TableX = value;
		}
	}
	public int TableY
	{
		get
		{
			return _unitReference.TableY;
		}
		set
		{
			_unitReference.TableY = value;
		}
	}

	public UnitTable UnitTable;
	public GameObject BackgoundFocus;
	public GameObject Backgound;
	
	private void Start()
	{

    }

	public void SetBackgroundRatio(float ratio)
	{
		Backgound.transform.localScale = new Vector3(1, ratio, 1);
		BackgoundFocus.transform.localScale = new Vector3(1, ratio, 1);
	}

	private void OnMouseDown()
	{
		UnitTable.HandleUnitTouch(this);

        //play sound
        SoundManager.PlaySFX("onet_click");
	}

	public void Focus()
	{
		BackgoundFocus.SetActive(true);
		// Resets the alpha that a hint flash may have lowered, so the focus shows fully.
		BackgoundFocus.GetComponent<SpriteRenderer>().color = Color.white;
		_focused = true;
	}

	public void UnFocus()
	{
		BackgoundFocus.SetActive(false);
		_focused = false;
	}

	private void OnDisable ()
	{
		Pi.G.RemoveEventHandler("OnUnitConnected", HandleEventCancelHint);
		Pi.G.RemoveEventHandler("PreHinting", HandleEventCancelHint);
	}

	private bool _isHinting;
	private bool _focused;
	public void BeginHinting()
	{
		_isHinting = true;
		Pi.G.AddEventHandler("OnUnitConnected", HandleEventCancelHint);
		Pi.G.AddEventHandler("PreHinting", HandleEventCancelHint);
		StartCoroutine(Flash());
	}

	/// <summary>
	/// Runs on whichever of the two events comes first. Clearing _isHinting stops Flash on its next
	/// frame, and both handlers are removed together.
	/// </summary>
	private void HandleEventCancelHint(Pi.PiEvent e)
	{
		_isHinting = false;
		UnFocus();
		Pi.G.RemoveEventHandler("OnUnitConnected", HandleEventCancelHint);
		Pi.G.RemoveEventHandler("PreHinting", HandleEventCancelHint);
	}

	private IEnumerator Flash()
	{
		SpriteRenderer sr = BackgoundFocus.GetComponent<SpriteRenderer>();
		while(_isHinting)
		{
			if (!_focused)
			{
				BackgoundFocus.SetActive(true);
				// Alpha follows |sin(5t)|, so the highlight pulses with a period of about 0.63 s;
				// frames while the tile is focused leave it untouched.
				sr.color = new Color(1, 1, 1, Mathf.Abs(Mathf.Sin(5f * Time.time)));
			}
			yield return null;
		}
	}

	public void BeginDisappear()
	{
		collider.enabled = false;
		UnFocus();
		StartCoroutine(Disappear(0.4f));
    }

	/// <summary>
	/// With a time of 0.4 the tile waits about 0.133 s, then scales to zero and fades its
	/// background over the remaining 0.267 s.
	/// </summary>
	private IEnumerator Disappear(float time)
	{
		yield return new WaitForSeconds(time / 3f);
		time *= 2f / 3f;
		float start = Time.time;
		float elapsed = 0;
		Vector3 initScale = transform.localScale;
		Color desColor = new Color(1, 1, 1, 0);
		
		SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
		SpriteRenderer bgSpriteRenderer = Backgound.GetComponent<SpriteRenderer>();
		
		while (elapsed < time)
		{
			float t = elapsed / time;
			transform.localScale = initScale * (1 - t);
			bgSpriteRenderer.color = Color.Lerp(Color.white, desColor, t);
			elapsed = Time.time - start;
			yield return null;
		}
		Destroy(this.gameObject);
	}
}

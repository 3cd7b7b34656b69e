using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Builds every screen's UI under one canvas, and passes on button clicks, pointer presses and
/// touches that hit a collider.
/// </summary>
public class GUIBaseClass : MonoBehaviour
{
	public enum alignment { TopLeft, TopCenter, TopRight, TopStretch, MiddleLeft, MiddleCenter, MiddleRight, MiddleStretch, BottomLeft, BottomCenter, BottomRight, BottomStretch, StretchAll }
	public enum textalign { Left, Middle, Right }

	public delegate void OnButtonClickEvent(GameObject go);
	public static event OnButtonClickEvent onButtonClickListener;
	public static event OnButtonClickEvent onEventTriggerDownListener;
	public static event OnButtonClickEvent onEventTriggerUpListener;

	public delegate void OnRaycastHitEvent(Collider col);
	public static event OnRaycastHitEvent onRaycastHitListener;

	/// <summary>
	/// The one canvas of all panels, made on first use (1280 x 800 reference size).
	/// </summary>
	GameObject canvas;

	Transform GetCanvas()
	{
		if(canvas==null)
		{
			canvas=new GameObject("Canvas",typeof(RectTransform));
			canvas.GetComponent<RectTransform>().sizeDelta=new Vector2(1280,800);
			canvas.AddComponent<Canvas>();
			// The panels are kept by the screens on this persistent object, so the canvas stays too.
			DontDestroyOnLoad(canvas);
		}
		return canvas.transform;
	}

	/// <summary>
	/// Sets anchors, size and offset. A null argument takes a plain default: centred, the parent's
	/// size, no offset.
	/// </summary>
	void Place(GameObject go, alignment? align, Vector2? size, Vector3? position)
	{
		RectTransform rt=go.GetComponent<RectTransform>();
		string a=(align ?? alignment.MiddleCenter).ToString();
		float y=a.StartsWith("Top") ? 1f : (a.StartsWith("Middle") ? 0.5f : 0f);
		float x=a.EndsWith("Left") ? 0f : (a.EndsWith("Center") ? 0.5f : 1f);
		if(a=="StretchAll")
		{
			rt.anchorMin=new Vector2(0f,0f);
			rt.anchorMax=new Vector2(1f,1f);
		}
		else
		{
			rt.anchorMin=new Vector2(a.EndsWith("Stretch") ? 0f : x,y);
			rt.anchorMax=new Vector2(x,y);
		}
		RectTransform parent=go.transform.parent==null ? null : go.transform.parent.GetComponent<RectTransform>();
		rt.sizeDelta=size ?? (parent==null ? new Vector2(0f,0f) : parent.sizeDelta);
		Vector3 p=position ?? new Vector3(0f,0f,0f);
		rt.anchoredPosition=new Vector2(p.x,p.y);
		rt.localPosition=new Vector3(rt.localPosition.x,rt.localPosition.y,p.z);
	}

	GameObject CreateUIObject(string name, Transform parent)
	{
		GameObject go=new GameObject(name,typeof(RectTransform));
		go.transform.SetParent(parent,false);
		return go;
	}

	public GameObject CreatePanel(string name, Color color)
	{
		GameObject panel=CreateUIObject(name,GetCanvas());
		Place(panel,alignment.StretchAll,new Vector2(0f,0f),null);
		panel.AddComponent<Image>().color=color;
		return panel;
	}

	public GameObject CreateImage(string name, Transform parent, Sprite sprite, alignment? align, Vector2? size, Vector3? position)
	{
		GameObject go=CreateUIObject(name,parent);
		Place(go,align,size,position);
		go.AddComponent<Image>().sprite=sprite;
		return go;
	}

	/// <summary>
	/// An image without sprite, white when no colour is given.
	/// </summary>
	public GameObject CreateSprite(string name, Transform parent, alignment align, Vector2 size, Vector3 position, Color? color=null)
	{
		GameObject go=CreateUIObject(name,parent);
		Place(go,align,size,position);
		go.AddComponent<Image>().color=color ?? new Color(1f,1f,1f,1f);
		return go;
	}

	public GameObject CreateText(string text, Transform parent, Font font, alignment? align, Vector2? size, Vector3? position, textalign? talign, int fontSize, Color color)
	{
		GameObject go=CreateUIObject(text,parent);
		Place(go,align,size,position);
		Text t=go.AddComponent<Text>();
		t.text=text;
		t.font=font;
		t.fontSize=fontSize;
		t.color=color;
		switch(talign ?? textalign.Middle)
		{
			case textalign.Left:
				t.alignment=TextAnchor.MiddleLeft;
				break;
			case textalign.Right:
				t.alignment=TextAnchor.MiddleRight;
				break;
			default:
				t.alignment=TextAnchor.MiddleCenter;
				break;
		}
		return go;
	}

	/// <summary>
	/// A click raises onButtonClickListener with the button's object.
	/// </summary>
	public GameObject CreateButton(string name, Transform parent, alignment align, Vector2 size, Vector3 position, Color? color=null)
	{
		GameObject go=CreateSprite(name,parent,align,size,position,color);
		Button button=go.AddComponent<Button>();
		button.image=go.GetComponent<Image>();
		button.onClick.AddListener(() => {
			if(onButtonClickListener!=null)
				onButtonClickListener(go);
		});
		return go;
	}

	/// <summary>
	/// Pointer down and up on go raise onEventTriggerDownListener and onEventTriggerUpListener.
	/// </summary>
	public void AddEventTrigger(GameObject go)
	{
		EventTrigger trigger=go.AddComponent<EventTrigger>();
		EventTrigger.Entry down=new EventTrigger.Entry();
		down.eventID=EventTriggerType.PointerDown;
		down.callback.AddListener(data => {
			if(onEventTriggerDownListener!=null)
				onEventTriggerDownListener(go);
		});
		trigger.triggers.Add(down);
		EventTrigger.Entry up=new EventTrigger.Entry();
		up.eventID=EventTriggerType.PointerUp;
		up.callback.AddListener(data => {
			if(onEventTriggerUpListener!=null)
				onEventTriggerUpListener(go);
		});
		trigger.triggers.Add(up);
	}

	/// <summary>
	/// A plain object with a renderer and a collider, so touches on it reach onRaycastHitListener.
	/// </summary>
	public GameObject CreateQuad(Vector3 scale, Vector3 position=default(Vector3))
	{
		GameObject quad=new GameObject("Quad");
		quad.AddComponent<MeshRenderer>();
		quad.AddComponent<BoxCollider>();
		quad.transform.position=position;
		quad.transform.localScale=scale;
		return quad;
	}

	/// <summary>
	/// Adds a ScrollRect to scrollView and returns its content object, whose top sits at the
	/// anchor.
	/// </summary>
	public GameObject CreateScrollableContent(string name, GameObject scrollView, alignment align, Vector2 size)
	{
		ScrollRect scrollRect=scrollView.AddComponent<ScrollRect>();
		GameObject content=CreateUIObject(name,scrollView.transform);
		Place(content,align,size,null);
		content.GetComponent<RectTransform>().pivot=new Vector2(0.5f,1f);
		scrollRect.content=content.GetComponent<RectTransform>();
		return content;
	}

	/// <summary>
	/// item is the last child of the content: it takes the content's width, goes below its
	/// siblings, and the content grows to hold all rows.
	/// </summary>
	public void MakeItemScrollable(GameObject item, float height)
	{
		RectTransform rt=item.GetComponent<RectTransform>();
		RectTransform content=item.transform.parent.GetComponent<RectTransform>();
		int index=item.transform.GetSiblingIndex();
		rt.anchorMin=new Vector2(0f,1f);
		rt.anchorMax=new Vector2(1f,1f);
		rt.pivot=new Vector2(0.5f,1f);
		rt.sizeDelta=new Vector2(0f,height);
		rt.anchoredPosition=new Vector2(0f,-index*height);
		content.sizeDelta=new Vector2(content.sizeDelta.x,content.transform.childCount*height);
	}

	public GameObject CreateScrollBar(Transform parent, Vector3 position, Vector2 size, Color handleColor, Color backColor)
	{
		GameObject bar=CreateSprite("Scrollbar",parent,alignment.MiddleCenter,size,position,backColor);
		bar.AddComponent<Scrollbar>();
		CreateSprite("Handle",bar.transform,alignment.StretchAll,new Vector2(0f,0f),new Vector3(0f,0f,0f),handleColor);
		return bar;
	}

	/// <summary>
	/// Called by GameManager every frame: a touch that begins on a collider raises
	/// onRaycastHitListener.
	/// </summary>
	public void Refresh()
	{
		if(Input.touchCount>0 && Input.GetTouch(0).phase==TouchPhase.Began && Camera.main!=null)
		{
			Ray ray=Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,Camera.main.farClipPlane) && onRaycastHitListener!=null)
				onRaycastHitListener(hit.collider);
		}
	}
}

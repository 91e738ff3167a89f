// Stand-in for the Unity engine API: Canvas, UnityEngine.UI, UnityEngine.Events and UnityEngine.EventSystems. Nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public bool overrideSorting { get; set; }
		public float planeDistance { get; set; } = 100f;
		public float scaleFactor { get; set; } = 1f;
		public bool pixelPerfect { get; set; }
		public bool isRootCanvas { get { return transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null; } }
	}
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase
	{
		public void RemoveAllListeners() { Clear(); }
		internal abstract void Clear();
	}
	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		readonly List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void Invoke() { foreach (UnityAction a in m_Calls.ToArray()) a(); }
		internal override void Clear() { m_Calls.Clear(); }
	}
	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		readonly List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in m_Calls.ToArray()) a(arg0); }
		internal override void Clear() { m_Calls.Clear(); }
	}
	[Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase
	{
		readonly List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in m_Calls.ToArray()) a(arg0, arg1); }
		internal override void Clear() { m_Calls.Clear(); }
	}
}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}
	public class BaseEventData
	{
		/// <summary>
		/// currentInputModule here holds the EventSystem passed in; in Unity it is a
		/// BaseInputModule taken from that EventSystem.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { currentInputModule = eventSystem; }
		public EventSystem currentInputModule { get; }
		public GameObject selectedObject { get; set; }
		public bool used { get; private set; }
		public void Use() { used = true; }
	}
	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left = 0, Right = 1, Middle = 2 }
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public Vector2 pressPosition { get; set; }
		public int pointerId { get; set; }
		public int clickCount { get; set; }
		public InputButton button { get; set; }
		public GameObject pointerEnter { get; set; }
		public GameObject pointerPress { get; set; }
	}
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		/// <summary>
		/// Both overloads always return false here, as nothing is raycast; Unity reports whether
		/// the pointer is over a UI object.
		/// </summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : EventSystems.UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		/// <summary>
		/// Sets color at once and ignores duration and ignoreTimeScale; Unity tweens the
		/// CanvasRenderer's color over the duration and leaves Graphic.color unchanged.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
		/// <summary>
		/// Also applied at once to color, with the same difference from Unity; duration and
		/// ignoreTimeScale are ignored.
		/// </summary>
		public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a); }
		public virtual void SetAllDirty() { }
	}
	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}
	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }
		public Sprite sprite { get; set; }
		public Sprite overrideSprite { get; set; }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public float fillAmount { get { return m_Fill; } set { m_Fill = Mathf.Clamp01(value); } }
		float m_Fill = 1f;
		public bool fillClockwise { get; set; } = true;
		public bool preserveAspect { get; set; }
		/// <summary>
		/// Empty here; Unity resizes the RectTransform to the sprite's pixel size.
		/// </summary>
		public void SetNativeSize() { }
	}
	public class RawImage : MaskableGraphic
	{
		public Texture texture { get; set; }
		public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);
	}
	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public bool supportRichText { get; set; } = true;
		public TextAnchor alignment { get; set; }
	}
	public class Selectable : EventSystems.UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
	}
	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}
	public class Toggle : Selectable
	{
		public class ToggleEvent : Events.UnityEvent<bool> { }
		bool m_IsOn;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}
	public class Slider : Selectable
	{
		public class SliderEvent : Events.UnityEvent<float> { }
		float m_Value;
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public float value { get { return m_Value; } set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
	}
	public class CanvasScaler : EventSystems.UIBehaviour
	{
		public enum ScaleMode { ConstantPixelSize = 0, ScaleWithScreenSize = 1, ConstantPhysicalSize = 2 }
		public ScaleMode uiScaleMode { get; set; }
		public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
		public float matchWidthOrHeight { get; set; }
	}
	public class GraphicRaycaster : EventSystems.UIBehaviour { }
}

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
}

// Stand-in for the game engine's UI, event system and UI events, written from the calls that the
// scripts in src/ make. Clicks and hovers come from the host; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A listener wired in the scene: a target, a public method and an optional object argument.
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public Object argument;
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		[SerializeField] List<PersistentCall> calls = new List<PersistentCall>();

		public void AddPersistentListener(Object target, string methodName, Object argument = null) =>
			calls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });

		protected void InvokePersistent(object[] dynamicArgs)
		{
			foreach (PersistentCall c in calls.ToArray())
			{
				if (!c.target) continue;
				object[] args = c.argument != null ? new object[] { c.argument } : dynamicArgs;
				MethodInfo m = c.target.GetType().GetMethods().FirstOrDefault(x => x.Name == c.methodName && x.GetParameters().Length == args.Length)
					?? c.target.GetType().GetMethod(c.methodName, Type.EmptyTypes);
				if (m != null) Engine.Guard(() => m.Invoke(c.target, m.GetParameters().Length == 0 ? null : args));
			}
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) => listeners.Add(call);
		public void Invoke()
		{
			InvokePersistent(new object[0]);
			foreach (UnityAction l in listeners.ToArray()) Engine.Guard(() => l());
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => listeners.Add(call);
		public void Invoke(T0 arg0)
		{
			InvokePersistent(new object[] { arg0 });
			foreach (UnityAction<T0> l in listeners.ToArray()) Engine.Guard(() => l(arg0));
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 position;
		/// <summary>
		/// Fills position from the mouse here; Unity's constructor leaves position at zero for the
		/// input module to set.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) => position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
	}

	public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler { void OnPointerExit(PointerEventData eventData); }

	// The pointer's UI side: the host points at UI objects, leaves them and clicks them.
	public class EventSystem
	{
		/// <summary>
		/// One instance made when the class loads, so it is never null here; in Unity, current is
		/// the active EventSystem component in the scene and is null when there is none.
		/// </summary>
		public static EventSystem current { get; } = new EventSystem();
		GameObject over;

		public bool IsPointerOverGameObject() => over && over.activeInHierarchy;

		static IEnumerable<T> Handlers<T>(GameObject go) => go.components.ToArray().Where(c => c is not Behaviour b || b.enabled).OfType<T>();

		public void Enter(GameObject target)
		{
			Exit();
			over = target;
			foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(target)) Engine.Guard(() => h.OnPointerEnter(new PointerEventData(this)));
		}

		public void Exit()
		{
			if (over) foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(over)) Engine.Guard(() => h.OnPointerExit(new PointerEventData(this)));
			over = null;
		}

		// Calls the click handlers of the target, or of its nearest parent that has some.
		public void Click(GameObject target)
		{
			for (Transform t = target.transform; t != null; t = t.parent)
			{
				IPointerClickHandler[] handlers = Handlers<IPointerClickHandler>(t.gameObject).ToArray();
				foreach (IPointerClickHandler h in handlers) Engine.Guard(() => h.OnPointerClick(new PointerEventData(this)));
				if (handlers.Length > 0) return;
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}

	public class Image : Graphic
	{
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Selectable : MonoBehaviour { }

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		/// <summary>
		/// Invokes onClick on any click; Unity's Button first requires the left button and an
		/// active, interactable button.
		/// </summary>
		public void OnPointerClick(PointerEventData eventData) => onClick.Invoke();
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public bool isOn;
		public ToggleEvent onValueChanged = new ToggleEvent();

		public void OnPointerClick(PointerEventData eventData)
		{
			// Flips on any click; Unity's Toggle also requires the left button and an active,
			// interactable toggle.
			isOn = !isOn;
			onValueChanged.Invoke(isOn);
		}
	}

	public class InputField : Selectable
	{
		public string text = "";
		public Graphic placeholder;
	}

	public class CanvasScaler : MonoBehaviour
	{
		public Vector2 referenceResolution = new Vector2(800, 600);
	}
}

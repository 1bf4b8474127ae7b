// Stand-in for UnityEngine.EventSystems.EventSystem (plain .NET replacement; Unity is not on this machine).
// Keeps the selected object: selecting sends OnDeselect to the old one and OnSelect to the new one.
// There is no input module: on its first Update the current system selects firstSelectedGameObject,
// as Unity's input module does when it activates; pointer and navigation input are not read.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	[DisallowMultipleComponent]
	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();

		[SerializeField] GameObject m_FirstSelected;
		[SerializeField] bool m_sendNavigationEvents = true;
		[SerializeField] int m_DragThreshold = 10;
		GameObject m_CurrentSelected;
		bool m_SelectionGuard;
		bool moduleActivated;
		BaseEventData m_DummyData;

		public static EventSystem current
		{
			get
			{
				systems.RemoveAll(s => s == null);
				return systems.Count > 0 ? systems[0] : null;
			}
			set
			{
				int index = systems.IndexOf(value);
				if (index >= 0) { systems.RemoveAt(index); systems.Insert(0, value); }
			}
		}

		public bool sendNavigationEvents { get { return m_sendNavigationEvents; } set { m_sendNavigationEvents = value; } }
		public int pixelDragThreshold { get { return m_DragThreshold; } set { m_DragThreshold = value; } }
		public GameObject firstSelectedGameObject { get { return m_FirstSelected; } set { m_FirstSelected = value; } }
		public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
		public bool alreadySelecting { get { return m_SelectionGuard; } }
		public bool isFocused { get { return true; } }

		BaseEventData baseEventDataCache { get { if (m_DummyData == null) m_DummyData = new BaseEventData(this); return m_DummyData; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, baseEventDataCache); }

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_SelectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
				return;
			}
			m_SelectionGuard = true;
			try
			{
				if (selected == m_CurrentSelected) return;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
				m_CurrentSelected = selected;
				ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
			}
			finally { m_SelectionGuard = false; }
		}

		/// <summary>No pointer is simulated, so the pointer is never over a UI object.</summary>
		public bool IsPointerOverGameObject() { return false; }
		public bool IsPointerOverGameObject(int pointerId) { return false; }

		protected override void OnEnable()
		{
			base.OnEnable();
			systems.Remove(this);
			systems.Add(this);
		}

		protected override void OnDisable()
		{
			systems.Remove(this);
			moduleActivated = false;
			base.OnDisable();
		}

		protected virtual void Update()
		{
			if (current != this || moduleActivated) return;
			moduleActivated = true;
			GameObject toSelect = m_CurrentSelected != null ? m_CurrentSelected : m_FirstSelected;
			SetSelectedGameObject(toSelect, baseEventDataCache);
		}

		public override string ToString() { return "Selected: " + m_CurrentSelected; }
	}
}

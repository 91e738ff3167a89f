/*
 * Keeps ground decals under units. CreateGroundPlan makes one object per usable prefab index, puts
 * it under this renderer, registers the info in m_PlanInfoList and places it at once. LateUpdate
 * then walks that list each frame: it drops infos whose owner is gone and moves the rest to their
 * owner's feet. DestroyGroundPlan destroys an info's objects and takes the info off the list.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Draws the ground decals under the units (selection rings, team marks). Each unit gets one plan
/// object per decal; LateUpdate keeps them at the unit's feet (or at its attach node), turned
/// along the unit's facing or a fixed sun direction.
/// </summary>
public class NGroundPlanRenderer : MonoBehaviour
{
	public enum NGroundPlanRotation
	{
		Mathch_Forward = 0,
		Mathch_Sun,
	}

	public class NGroundPlanInfo
	{
		public NPlayer m_Owner = null;
		public GameObject m_AttachNode = null;

		public List<GameObject> m_PlanObjList = new List<GameObject>();
		public List<NGroundPlanRotation> m_RotationList = new List<NGroundPlanRotation>();

		protected bool m_Render = true;
		/// <summary>
		/// Setting this turns every plan object on or off, and UpdateGroundPlan skips an info while
		/// it is false.
		/// </summary>
		public bool Render
		{
			get { return m_Render; }
			set
			{
				m_Render = value;
				foreach (GameObject planObj in m_PlanObjList)
				{
					if (planObj != null && planObj.activeSelf != value)
						planObj.SetActive(value);
				}
			}
		}
	}

	public static NGroundPlanRenderer sm_Instance = null;

	// 방향 타입별 바닥 장식 (0 공용, 1 아군, 2 적군)
	public GameObject[] m_PlanPrefabList = null;
	public Vector3 m_SunDirection = Vector3.forward;
	public float m_GroundOffset = 0.02f;

	protected List<NGroundPlanInfo> m_PlanInfoList = new List<NGroundPlanInfo>();

	void Awake()
	{
		sm_Instance = this;
	}

	void OnDestroy()
	{
		if (sm_Instance == this)
			sm_Instance = null;
	}

	public NGroundPlanInfo CreateGroundPlan(NPlayer owner, int[] directTypeArray, float[] scaleArray, NGroundPlanRotation[] rotationArray)
	{
		if (owner == null || directTypeArray == null)
			return null;

		NGroundPlanInfo planInfo = new NGroundPlanInfo();
		planInfo.m_Owner = owner;

		for (int i = 0; i < directTypeArray.Length; i++)
		{
			int directType = directTypeArray[i];
			// Bad indices and missing prefabs are skipped, but scale and rotation are still read
			// at input index i. For example, {0, 5, 1} with three prefabs skips 5, and the third
			// decal takes scaleArray[2] and rotationArray[2] at list position 1.
			if (m_PlanPrefabList == null || directType < 0 || directType >= m_PlanPrefabList.Length || m_PlanPrefabList[directType] == null)
				continue;

			GameObject planObj = (GameObject)Instantiate(m_PlanPrefabList[directType]);
			planObj.transform.parent = transform;

			if (scaleArray != null && i < scaleArray.Length)
				planObj.transform.localScale = Vector3.one * scaleArray[i];

			planInfo.m_PlanObjList.Add(planObj);

			NGroundPlanRotation rotation = NGroundPlanRotation.Mathch_Forward;
			if (rotationArray != null && i < rotationArray.Length)
				rotation = rotationArray[i];
			// Both lists grow together here, so UpdateGroundPlan can index m_RotationList by the
			// object's position.
			planInfo.m_RotationList.Add(rotation);
		}

		m_PlanInfoList.Add(planInfo);
		// This places the new decals now, without waiting for the next LateUpdate.
		UpdateGroundPlan(planInfo);

		return planInfo;
	}

	public void DestroyGroundPlan(NGroundPlanInfo planInfo)
	{
		if (planInfo == null)
			return;

		foreach (GameObject planObj in planInfo.m_PlanObjList)
		{
			if (planObj != null)
				Destroy(planObj);
		}

		planInfo.m_PlanObjList.Clear();
		m_PlanInfoList.Remove(planInfo);
	}

	void LateUpdate()
	{
		// The loop runs backward because DestroyGroundPlan removes entries from this list during
		// it.
		for (int i = m_PlanInfoList.Count - 1; i >= 0; i--)
		{
			NGroundPlanInfo planInfo = m_PlanInfoList[i];
			if (planInfo.m_Owner == null)
			{
				DestroyGroundPlan(planInfo);
				continue;
			}

			UpdateGroundPlan(planInfo);
		}
	}

	protected void UpdateGroundPlan(NGroundPlanInfo planInfo)
	{
		if (planInfo.Render == false)
			return;

		Transform ownerTransform = planInfo.m_Owner.transform;

		Vector3 pos = ownerTransform.position;
		// The attach node moves the decal only across the ground; the height always comes from the
		// owner.
		if (planInfo.m_AttachNode != null)
		{
			pos.x = planInfo.m_AttachNode.transform.position.x;
			pos.z = planInfo.m_AttachNode.transform.position.z;
		}
		pos.y += m_GroundOffset;

		Vector3 forward = ownerTransform.forward;
		forward.y = 0.0f;
		// A unit facing straight up or down has no flat facing, so world forward is used instead
		// of a zero look direction.
		if (forward.sqrMagnitude <= 0.0f)
			forward = Vector3.forward;

		for (int i = 0; i < planInfo.m_PlanObjList.Count; i++)
		{
			GameObject planObj = planInfo.m_PlanObjList[i];
			if (planObj == null)
				continue;

			planObj.transform.position = pos;

			if (planInfo.m_RotationList[i] == NGroundPlanRotation.Mathch_Sun)
				planObj.transform.rotation = Quaternion.LookRotation(m_SunDirection);
			else
				planObj.transform.rotation = Quaternion.LookRotation(forward);
		}
	}
}

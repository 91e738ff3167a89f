/*
 * Draws a three-point line that grows from a start position toward an end position at m_LineSpeed
 * units per real-time second, then places an end-point effect chosen by endpoint type.
 * InitTargetConnect must be called first: it stores the positions, scale and type, tints the line,
 * and either arrives at once or starts the UpdateLineCo coroutine. Each coroutine step advances
 * the tip, m_CurPos, and rebuilds the mesh until Arrived sets m_Arrived and calls SpawnEnd.
 * UpdatePoint and UpdateEnd later move the finished line or swap its effect, and OnDestroy removes
 * the end-point holder, which is created at scene root rather than under this object.
 */
using UnityEngine;
using System.Collections;
using TheKnightsOfUnity.LineRendererPro;

public class NTargetConnect : MonoBehaviour
{
    public GameObject m_MoveEndPoint;
    public GameObject m_EnemyEndPoint;
    public GameObject m_TeamEndPoint;
    public GameObject m_SkillEndPoint;
    public GameObject m_SkillEndRect;
    public LineRendererPro m_Line;
    public Renderer m_LineRenderer;
    public Color m_MoveLineColor;
    public Color m_EnemyLineColor;
    public Color m_TeamLineColor;
    public Color m_SkillLineColor;

    public enum NEndPointType
    {
        Move,
        Enemy,
        buff,
        Skill_Ring,
        Skill_Rect,
        Skill_RectSpot,
    }

    private Vector3 m_StartPos = new Vector3();
    private Vector3 m_EndPos = new Vector3();
    private Vector3 m_SpawnPos = new Vector3();
    private Vector3 m_EndScale = new Vector3();
    /// <summary>
    /// Moving tip of the line; UpdateLineMesh always draws from m_StartPos to here, so the line's
    /// visible length is the distance between them.
    /// </summary>
    private Vector3 m_CurPos = new Vector3();
    private bool m_Arrived = false;
    private GameObject m_EndPointdEff = null;
    /// <summary>
    /// Holder object created on the first SpawnEnd and reused afterwards; the instantiated effect
    /// is its only intended child.
    /// </summary>
    private GameObject m_EndPointdObj = null;
    private NEndPointType m_EndPointType = NEndPointType.Move;
    public float m_LineSpeed = 5.0f;
    public float m_Width = 0.2f;

    public Vector3 EndPos
    {
        get
        {
            return m_EndPos;
        }
    }

    public GameObject EndPointdObj
    {
        get
        {
            return m_EndPointdObj;
        }
    }

    protected Vector3 m_Offset;

    void Start()
    {
        // Every line point is lifted by this offset, 0.1 units up.
        m_Offset = new Vector3(0, 0.1f, 0);
        NZeroTimeUpdater zero = GetComponent<NZeroTimeUpdater>();
        if (zero)
        {
            zero.m_ForceActive = true;
            zero.StartZeroTimeUpdater();
        }
    }

    void OnDestroy()
    {
        if (m_EndPointdObj != null)
        {
            Object.Destroy(m_EndPointdObj);
            m_EndPointdObj = null;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Arrived()
    {
        m_Arrived = true;
        SpawnEnd();
    }

    /// <summary>
    /// Creates the holder at m_EndPos if needed, clears its old children, then instantiates the
    /// prefab matching the current type under it and reapplies the line colour.
    /// </summary>
    private void SpawnEnd()
    {
        if (m_EndPointdObj == null)
        {
            m_EndPointdObj = new GameObject();
            m_EndPointdObj.transform.position = m_EndPos;
        }
        if (m_EndPointdObj != null && m_EndPointdObj.transform.childCount > 0)
        {
            NUtil.DestroyChildren(m_EndPointdObj.transform);
        }
        Color c = Color.white;
        GameObject endpoint = m_MoveEndPoint;
        if (m_EndPointType == NEndPointType.Move)
        {
            endpoint = m_MoveEndPoint;
            c = m_MoveLineColor;
        }  
        else if (m_EndPointType == NEndPointType.Enemy)
        {
            endpoint = m_EnemyEndPoint;
            c = m_EnemyLineColor;
        }  
        else if (m_EndPointType == NEndPointType.buff)
        {
            endpoint = m_TeamEndPoint;
            c = m_TeamLineColor;
        }  
        else if(m_EndPointType == NEndPointType.Skill_Ring)
        {
            endpoint = m_SkillEndPoint;
            c = m_SkillLineColor;
        }
        else if (m_EndPointType == NEndPointType.Skill_Rect
            || m_EndPointType == NEndPointType.Skill_RectSpot)
        {
            endpoint = m_SkillEndRect;
            c = m_SkillLineColor;
        }
            

        if (endpoint != null)
        {
            if (m_EndPointdEff != null)
            {
                Object.Destroy(m_EndPointdEff);
                m_EndPointdEff = null;
            }
            m_EndPointdEff = GameObject.Instantiate(endpoint);
            m_EndPointdEff.transform.parent = m_EndPointdObj.transform;
            m_EndPointdEff.transform.localScale = m_EndScale;
            // Direction is flattened to the horizontal plane so the effect turns only around the
            // vertical axis toward the line.
            Vector3 newForward = m_EndPos - m_StartPos;
            newForward.y = 0.00f;
            m_EndPointdEff.transform.localRotation 
                = Quaternion.LookRotation(newForward);
            m_EndPointdEff.transform.localPosition = Vector3.zero;
            // Only Skill_Rect is moved to m_SpawnPos in world space; Skill_RectSpot stays at the
            // holder's centre like the other types.
            if(m_EndPointType == NEndPointType.Skill_Rect)
            {
                m_EndPointdEff.transform.position = m_SpawnPos;
            }
            NZeroTimeUpdater zero = m_EndPointdEff.AddComponent<NZeroTimeUpdater>();
            if (zero)
            {
                zero.m_ForceActive = true;
                zero.StartZeroTimeUpdater();
            }
        }

        UpdateLineColor();
    }

    private void UpdateLineColor()
    {
        // Uses the same type-to-colour mapping as SpawnEnd and writes it to the material's
        // _TintColor property.
        Color c = Color.white;
        if (m_EndPointType == NEndPointType.Move)
        {
            c = m_MoveLineColor;
        }
        else if (m_EndPointType == NEndPointType.Enemy)
        {
            c = m_EnemyLineColor;
        }
        else if (m_EndPointType == NEndPointType.buff)
        {
            c = m_TeamLineColor;
        }
        else if(m_EndPointType == NEndPointType.Skill_Ring
            || m_EndPointType == NEndPointType.Skill_Rect
            || m_EndPointType == NEndPointType.Skill_RectSpot)
        {
            c = m_SkillLineColor;
        }
        if (m_LineRenderer && m_LineRenderer.material != null)
            m_LineRenderer.material.SetColor("_TintColor", c);
    }

    public void InitTargetConnect(Vector3 stPos
        , Vector3 edPos
        , Vector3 endScale
        , NEndPointType endPointType
        , Vector3 spawnPos)
    {
        m_StartPos = stPos;
        m_EndPos = edPos;
        m_SpawnPos = spawnPos;
        // The tip starts 0.05 units along the line so the first mesh has some length; for start
        // (0,0,0) and end (10,0,0) the tip begins at (0.05,0,0). The 0.001 tolerance avoids
        // normalizing a near-zero vector.
        Vector3 vec = m_EndPos - m_StartPos;
        if (NUtil.IsVecZero(vec, 0.001f))
        {
            m_CurPos = stPos;
        }
        else
        {
            vec.Normalize();
            m_CurPos = stPos + vec * 0.05f;
        }
        m_EndScale = endScale;
        // The effect's vertical scale is forced to 1 whatever the caller passes.
        m_EndScale.y = 1.0f;
        m_EndPointType = endPointType;
        UpdateLineColor();
        // Exact equality: positions that differ only slightly still start the coroutine, which
        // then arrives on its first step because the step length covers the tiny distance.
        if (m_StartPos == m_EndPos)
        {
            Arrived();
        }
        else
        {
            StartCoroutine(UpdateLineCo());
        }
    }

    IEnumerator UpdateLineCo()
    {
        while (!m_Arrived)
        {
            Vector3 dirVec = m_EndPos - m_CurPos;
            float len = dirVec.magnitude;
            float dt = RealTime.deltaTime;
            // With speed 5 and a 0.02 s frame the tip moves 0.1 units, so a 10-unit line takes
            // about 100 frames.
            float tickSpeed = m_LineSpeed * dt;
            // Snapping to the end when the step would reach or pass it keeps the tip from
            // overshooting.
            if (tickSpeed >= len)
            {
                m_CurPos = m_EndPos;
                UpdateLineMesh();
                Arrived();
            }
            else
            {
                if (len > 0)
                {
                    dirVec /= len;
                }
                m_CurPos += dirVec * tickSpeed;
                UpdateLineMesh();
            }
            yield return new WaitForEndOfFrame();
        }
        yield return null;
    }

    private void UpdateLineMesh()
    {
        // Only a line with exactly three points is updated; the middle point is kept at the
        // midpoint between start and tip.
        if (m_Line != null && m_Line.linePoints.Count == 3)
        {
            LineRendererPro.LinePoint point1 = m_Line.linePoints[0];
            LineRendererPro.LinePoint point2 = m_Line.linePoints[1];
            LineRendererPro.LinePoint point3 = m_Line.linePoints[2];
            point1.position = m_StartPos + m_Offset;
            m_Line.linePoints[0] = point1;
            point2.position = (m_StartPos + m_CurPos) / 2 + m_Offset;
            m_Line.linePoints[1] = point2;
            point3.position = m_CurPos + m_Offset;
            m_Line.linePoints[2] = point3;
            m_Line.UpdateMesh();
        }
    }

    public void UpdatePoint(Vector3 newStartPoint, Vector3 newEndPoint)
    {
        m_StartPos = newStartPoint;
        // The tip jumps to the new end, so the line is drawn full length at once; a running
        // coroutine then finds zero distance and arrives on its next step.
        m_CurPos = m_EndPos = newEndPoint;
        if (m_EndPointdObj != null)
        {
            m_EndPointdObj.transform.position = newEndPoint;
        }
        UpdateLineMesh();
    }

    public void UpdateEnd(NEndPointType endPointType)
    {
        // Passing the current type does nothing, so the effect is not re-created needlessly.
        if (m_EndPointType != endPointType)
        {
            m_EndPointType = endPointType;
            SpawnEnd();
        }
    }
}

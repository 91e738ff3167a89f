/*
 * Builds a ribbon mesh behind a weapon node. Each LateUpdate the object snaps to m_AttackNode,
 * then replays its motion since the last frame in small interpolated steps, recording a trail
 * section whenever it has moved far enough. UpdateTrail drops sections older than the trail time,
 * turns the rest into a strip of quads whose colours and UVs fade from startColor to endColor with
 * age, and eases the trail time toward desiredTime. StartTrail, SetTime, FadeOut and ClearTrail
 * control that time from outside; sections are recorded and the mesh rebuilt only while time is
 * above 0.
 */
using System.Collections.Generic;

using UnityEngine;


/// <summary>
/// One recorded sample: the world position, the up direction used to extrude the ribbon, and the
/// engine time when it was recorded.
/// </summary>
internal class TronTrailSection
{
	public Vector3 		point;
    public Vector3      upDir;
	public float 		time;

	public TronTrailSection() {}

	public TronTrailSection(Vector3 p, float t)
	{
		point = p;
		time = t;
	}
}


[RequireComponent(typeof(MeshFilter))]
public class NWeaponTrail : NcEffectBase
{
    // Public Variables.
    public Transform m_AttackNode = null; // TempSet.

    public Quaternion m_OffsetRot = Quaternion.identity;
    /// <summary>
    /// True from StartTrail until FadeOut. When it is false and fewer than two sections remain,
    /// time is set to 0, which stops the trail.
    /// </summary>
    private bool m_ProcTrail = false;


	public bool alwaysUp=false;
	
	/// <summary>
	/// The ribbon spans from startHeight to height along each section's up direction.
	/// </summary>
	public float height = 2.0f;
	public float startHeight = 1.0f;
	public float time = 2.0f;
	/// <summary>
	/// A new section is recorded only when the object has moved more than this distance from the
	/// newest section.
	/// </summary>
	public float minDistance = 0.1f;
	
	public float timeTransitionSpeed = 1.0f;
	public float desiredTime = 2.0f;
	
	public Color startColor = Color.white;
	public Color endColor = new Color(1,1,1,0);
	
	float now;
	
	TronTrailSection currentSection;
	
	/// <summary>
	/// The span of time LateUpdate replays each frame, in steps of animationIncrement: 0.033 /
	/// 0.003 gives about 11 sample steps per frame.
	/// </summary>
	protected float tm = 0.033f;
	protected float mm;
	private float tempT;
	Vector3 position;
	
	// cache some transforms
	Matrix4x4 localSpaceTransform;
	
	protected Vector3 lastEulerAngles = Vector3.zero;
	protected Vector3 lastPosition = Vector3.zero;
	protected Vector3 interpEulerAngles = Vector3.zero;
	protected Vector3 interpPosition = Vector3.zero;
	public bool gatherDeltaTimeAutomatically = true;
	
	protected float animationIncrement = 0.003f;

	Mesh mesh;
	List<TronTrailSection> sections = new List<TronTrailSection>();
	
	Vector3[] vertices;
	Color[] colors;
	Vector2[] uv;
	
	// Use this for initialization
	void Start ()
	{
		MeshFilter f = (MeshFilter) GetComponent(typeof(MeshFilter));
		mesh = f.mesh;
	}
	

	/// <summary>
	/// The transition speed is chosen so time reaches timeToTweenTo in fadeInTime seconds. For
	/// example, going from 0.5 to 2.0 over 0.5 s gives a speed of 3. A time of 0 or less is raised
	/// to 0.01 so that LateUpdate starts recording.
	/// </summary>
	public void StartTrail(float timeToTweenTo, float fadeInTime, Vector3 plastPosition, Vector3 plastEulerAngles)
	{
        m_ProcTrail = true;
        
        lastPosition = plastPosition;
		lastEulerAngles = plastEulerAngles;

		desiredTime = timeToTweenTo;
		
		if( time != desiredTime )
			timeTransitionSpeed = Mathf.Abs(desiredTime-time)/fadeInTime;


        if (time <= 0.0f)
            time = 0.01f;
    }


    /// <summary>
    /// Sets the trail time directly; a value of 0 or less clears the mesh and sections at once.
    /// </summary>
    public void SetTime(float trailTime, float timeToTweenTo, float tweenSpeed)
    {
        time = trailTime;
        desiredTime = timeToTweenTo;
        timeTransitionSpeed = tweenSpeed;

        if (time <= 0.0f)
            ClearTrail();
    }


    /// <summary>
    /// Shrinks time to 0 over fadeTime. For example, a time of 0.6 with a fadeTime of 0.3 gives a
    /// speed of 2; a fadeTime of 0 or less uses a speed of 1.
    /// </summary>
    public void FadeOut(float fadeTime)
    {
        m_ProcTrail = false;

        desiredTime = 0.0f;

        if (time > 0.0f)
		{
            if (fadeTime > 0.0f)
                timeTransitionSpeed = time / fadeTime;
            else
                timeTransitionSpeed = 1.0f;
        }
    }


    /// <summary>
    /// Sections are stored newest first at index 0, and the distance check compares against that
    /// newest one.
    /// </summary>
    public void Itterate(float itterateTime){
		
		position = transform.position;
		
		now = itterateTime;
		
		if( sections.Count == 0 || (sections[0].point - position).sqrMagnitude > minDistance*minDistance )
		{
			TronTrailSection section = new TronTrailSection();
			section.point = position;
            if(alwaysUp)
			{
				section.upDir = Vector3.up;
			}
			else
			{
				section.upDir = transform.TransformDirection(Vector3.up);
			}
			section.time = now;
			
			sections.Insert(0, section);
		}
	}
	
	public void UpdateTrail(float currentTime, float deltaTime){
		
		mesh.Clear();
		
		// The oldest sections sit at the end of the list; each is dropped once currentTime passes
		// its recorded time plus the trail time.
		while( sections.Count > 0 && (currentTime > sections[sections.Count-1].time + time) )
		{
			sections.RemoveAt( sections.Count - 1 );
		}
		
		if( sections.Count < 2 )
		{
            if (m_ProcTrail == false)
                time = 0.0f;

            return;
		}

		vertices = new Vector3[sections.Count*2];
		colors = new Color[sections.Count*2];
		uv = new Vector2[sections.Count*2];
		
		
		currentSection = sections[0];
		
		localSpaceTransform = transform.worldToLocalMatrix;
		
		for( int i = 0; i < sections.Count; i++)
		{
			currentSection = sections[i];
			
			float timeLerp = 0.0f;
			
			// The newest section keeps a timeLerp of 0, so the head of the trail always has
			// startColor and u = 0; older sections move toward 1 as they age.
			if( i != 0 )
				timeLerp = Mathf.Clamp01((currentTime - currentSection.time) / time);
			
			Vector3 currentUp = currentSection.upDir;
			
			// Points are converted into this object's local space because the mesh is drawn with
			// this object's transform.
			vertices[i*2+0] = localSpaceTransform.MultiplyPoint(currentSection.point + currentUp * startHeight);
			vertices[i*2+1] = localSpaceTransform.MultiplyPoint(currentSection.point + currentUp * height);
			
			uv[i*2+0] = new Vector2(timeLerp, 0);
			uv[i*2+1] = new Vector2(timeLerp, 1);
			
			
			Color interpolatedColor = Color.Lerp(startColor, endColor, timeLerp);
			colors[i*2+0] = interpolatedColor;
			colors[i*2+1] = interpolatedColor;
		}
		
		// Each neighbouring pair of sections forms a quad made of two triangles. For i = 0 the
		// indices are 0,1,2 and 2,1,3; n sections give (n-1)*6 indices.
		int[] triangles = new int[(sections.Count-1)*2*3];
		
		for( int i = 0; i < triangles.Length/6; i++)
		{
			triangles[i*6+0] = i*2+0;
			triangles[i*6+1] = i*2+1;
			triangles[i*6+2] = i*2+2;
			
			triangles[i*6+3] = i*2+2;
			triangles[i*6+4] = i*2+1;
			triangles[i*6+5] = i*2+3;
		}
		
		mesh.vertices = vertices;
		mesh.colors = colors;
		mesh.uv = uv;
		mesh.triangles = triangles;
		
		
		// Time moves toward desiredTime by deltaTime × timeTransitionSpeed and is clamped so it
		// never passes desiredTime.
		if( time > desiredTime )
		{
			time -= deltaTime*timeTransitionSpeed;
			if( time <= desiredTime )
			{
				time = desiredTime;
			}
		}
		else if( time < desiredTime )
		{
			time += deltaTime*timeTransitionSpeed;
			if( time >= desiredTime )
			{
				time = desiredTime;
			}
		}
		
	}
	
    public void ClearTrail()
    {
        desiredTime = 0.0f;
        time = 0.0f;

        // Before Start has fetched the mesh, only the two time values are reset.
        if(mesh != null)
        {
            mesh.Clear();
            sections.Clear();
        }
    }

    public void LateUpdate()
    {
        if (m_AttackNode == null)
            return;

        // Follows the attack node each frame, applying m_OffsetRot after the node's own rotation.
        transform.position = m_AttackNode.position;
        transform.rotation = m_AttackNode.rotation * m_OffsetRot;

        // Trail 을 만들기 위한 카메라 Interpolocation.
        if (tm > 0.0f)
        {
            interpEulerAngles = transform.eulerAngles;
            interpPosition = transform.position;

            // Steps tempT by animationIncrement until it reaches tm, lerping the pose from last
            // frame's to this frame's. Each step is stamped at GetEngineTime() - tm + tempT, so
            // the samples spread over the last tm seconds.
            while (tempT < tm)
            {
                tempT += animationIncrement;
                mm = tempT / tm;

                transform.eulerAngles = new Vector3(
                    Mathf.LerpAngle(lastEulerAngles.x, interpEulerAngles.x, mm),
                    Mathf.LerpAngle(lastEulerAngles.y, interpEulerAngles.y, mm),
                    Mathf.LerpAngle(lastEulerAngles.z, interpEulerAngles.z, mm)
                    );
                transform.position = Vector3.Lerp(lastPosition, interpPosition, mm);

                if (time > 0.0f)
                    Itterate((GetEngineTime() - tm) + tempT);
                else
                    ClearTrail();
            }

            // The overshoot past tm is carried into the next frame so the step spacing stays even
            // across frames.
            tempT -= tm;
            transform.position = interpPosition;
            transform.eulerAngles = interpEulerAngles;

            // The pose from this frame becomes the start of next frame's interpolation.
            lastPosition = interpPosition;
            lastEulerAngles = interpEulerAngles;

            if (time > 0.0f)
                UpdateTrail(GetEngineTime(), GetEngineDeltaTime());
        }
    }


}

/*
 * Shakes a camera by moving an offset toward a point on a circle, turning on each arrival and
 * counting down the remaining turns. SetShakeCamera arms the shake and SetCameraInitPosY records
 * the Y to restore. Update is then called each frame with the camera transform until it returns
 * false.
 */
using UnityEngine;
namespace AssemblyCSharp
{
public class ShakeCamera
{
	private float m_fRadius;
	private float m_fDir;
	private float m_fSpeed;
	private uint m_uTimes;
	private float m_fBoundAngle;
	private Vector3 m_kPos;

	/// <summary>
	/// Set when the offset reaches its goal; the next Update uses it to count one turn and change
	/// direction.
	/// </summary>
	private bool m_bBound = false;

	private float m_savedY;	
	public ShakeCamera ()
	{
		
	}
	
	public void SetShakeCamera(float fRadius,float fDir,float fInitSpeed ,uint uTimes,float fBoundAngle)
	{
		m_fRadius = fRadius;
		m_fDir = fDir;
		m_fSpeed = fInitSpeed;
		m_uTimes = uTimes;
		m_fBoundAngle = fBoundAngle;
		m_kPos = Vector3.zero;
		m_bBound = false;
	}
	
	public void SetCameraInitPosY(float posY)
	{
		m_savedY = posY;
	}
	
	public bool Update(ref Transform trans)
	{
		if (m_bBound)
		{
			m_bBound = false;
			// An arrival with no turns left ends the shake.
			if (m_uTimes > 0)
				--m_uTimes;
			else
				return false;
			
			if (m_uTimes == 0)
				m_fRadius = 0;
			else if (m_fRadius < 0 )
				m_fRadius = 0;    
			
			m_fDir += 180+m_fBoundAngle*0.5f*Random.Range(-1.0f,1.0f); 
		}  
		
		Vector3 kDir = new Vector3(Mathf.Cos(m_fDir),Mathf.Sin(m_fDir),0);
		Vector3 kGoalPos = kDir*m_fRadius;

		Vector3 kPos = kGoalPos - m_kPos;
		float maxValue = kPos.magnitude;
		float factor = m_fSpeed*Time.deltaTime;
		
		if (factor >= maxValue)
		{
			m_kPos = kGoalPos;
			m_bBound = true;
		}
		else
		{
			// The gap is scaled by factor, not normalized: with radius 2, speed 10 and deltaTime
			// 0.02, the offset moves from zero to (0.4,0,0).
			m_kPos += kPos*factor;
		}     
		
		// The offset is added to the current position, not to a saved base.
		trans.position += m_kPos;
		
		if (m_uTimes == 0)
		{
			// Once no turns remain, Y is set back to the saved value.
			trans.position = new Vector3(trans.position.x,m_savedY,trans.position.z);
		}
		
		if(m_bBound)
		{
			if(m_uTimes == 0 || m_fRadius <= 0)
				return false;		
		}
		return true;
	}
}
}

/*
 * Shakes the camera in two separate ways and exposes the last instance to run Start through
 * Instance. StartShakeCamera sets up a ShakeCamera helper, whose Update then runs each frame until
 * it returns false. StartShake instead passes a one-second shake of 0.1 units in x and y to
 * iTween.
 */
using UnityEngine;
namespace AssemblyCSharp
{
	public class CameraScripts : MonoBehaviour {
		//震动和飘动摄像机的时候
		private ShakeCamera m_shakeCamera  ;
		
		private bool m_bShakeCam = false;
		
		private Transform	m_TempTrans;
		
		private static CameraScripts instance;
		// Use this for initialization
		void Start () {
			instance = this;
			m_shakeCamera=new ShakeCamera();
			if( m_shakeCamera == null )
			{
				return;
			}
			m_shakeCamera.SetCameraInitPosY( 0f );
		}
		
		// Update is called once per frame
		void Update () {
				if( m_shakeCamera == null )
			{
				return;
			}
			if( m_bShakeCam == false )
			{
				return;
			}
			m_TempTrans = transform;
			
			m_bShakeCam = m_shakeCamera.Update( ref m_TempTrans );
			if( m_bShakeCam == false )
			{
				// When the shake ends, the camera is moved by minus its x so that it returns to x
				// = 0.
				float movex=transform.position.x*-1.0f;
				transform.Translate( new Vector3( movex, 0f, 0f ) );
			}
			else
			{
				transform.position=m_TempTrans.position;
			}
		}
			
		private void StartShakeCamera( float fRadius, float fDir, float fInitSpeed, uint uTimes, float fBoundAngle )
		{
			m_bShakeCam = true;
			
			if( m_shakeCamera != null )
			{
				m_shakeCamera.SetShakeCamera( fRadius, fDir, fInitSpeed, uTimes, fBoundAngle );
			}
		}
		//click shake
		public void StartShake()
		{
			iTween.ShakePosition(this.gameObject,new Vector3(0.1f,0.1f,0.0f),1.0f);
		}
		
		public static  CameraScripts Instance
		{
			get{return instance;}
		}
	}
}

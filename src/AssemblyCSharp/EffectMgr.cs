/*
 * Preloads one hidden instance of each of five effect prefabs from Resources when the component
 * wakes, and hands out that shared instance by resource name. Instance is set in Awake, so it is
 * null before then.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class EffectMgr : MonoBehaviour
	{
		private static EffectMgr m_instance;
		public static EffectMgr Instance{
			get{ return m_instance;}
		}

		private Dictionary<string, GameObject> m_effectMap = new Dictionary<string, GameObject> ();

		void Awake ()
		{
			m_instance = this;
			// Each prefab is instantiated once and left inactive, so every caller gets this same
			// object rather than a fresh copy.
			m_effectMap.Add(GameDefine.EFFECT_BOMB, Instantiate(Resources.Load(GameDefine.EFFECT_BOMB))as GameObject);
			m_effectMap[GameDefine.EFFECT_BOMB].SetActive(false);
			m_effectMap.Add(GameDefine.EFFECT_BOMB1, Instantiate(Resources.Load(GameDefine.EFFECT_BOMB1))as GameObject);
			m_effectMap[GameDefine.EFFECT_BOMB1].SetActive(false);
			m_effectMap.Add(GameDefine.EFFECT_BAOZHA01, Instantiate(Resources.Load(GameDefine.EFFECT_BAOZHA01))as GameObject);
			m_effectMap[GameDefine.EFFECT_BAOZHA01].SetActive(false);
			m_effectMap.Add(GameDefine.EFFECT_BAOZHA02, Instantiate(Resources.Load(GameDefine.EFFECT_BAOZHA02))as GameObject);
			m_effectMap[GameDefine.EFFECT_BAOZHA02].SetActive(false);
			m_effectMap.Add(GameDefine.EFFECT_BAOZHA03, Instantiate(Resources.Load(GameDefine.EFFECT_BAOZHA03))as GameObject);
			m_effectMap[GameDefine.EFFECT_BAOZHA03].SetActive(false);
		}

		public GameObject GetEffect (string name)
		{
			// A name that Awake did not load throws KeyNotFoundException.
			return m_effectMap [name];
		}
	}
}

/*
 * In Awake, builds a selected, an unselected and a gray sprite for each of the first five
 * FruitType values, then serves them by fruit type. Each texture is named by a prefix plus the
 * enum name, for example "gray_" + name.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class SpriteMgr : MonoBehaviour
	{
		private static SpriteMgr m_instance;
		public static SpriteMgr Instance{
			get{ return m_instance;}
		}

		/// <summary>
		/// Each SpriteMgr fills its own map in Awake.
		/// </summary>
		private Dictionary<FruitType,FruitSprites> m_fruitSpriteMap = new Dictionary<FruitType, FruitSprites>();

		public struct FruitSprites
		{
			public Sprite Selected;
			public Sprite Unselected;
			public Sprite Gray;
		}

		void Awake ()
		{
			m_instance = this;
			// Only values 0 to 4 are cast to FruitType and stored, so GetSprites throws for any
			// other type.
			for(int i=0; i<5; i++)
			{
				FruitType fruitType = (FruitType)i;
				FruitSprites s = new FruitSprites();
				s.Selected = CreateSprite("Selected_"+fruitType.ToString());
				s.Unselected = CreateSprite("Unselected_"+fruitType.ToString());
				s.Gray = CreateSprite("gray_"+fruitType.ToString());
				m_fruitSpriteMap.Add(fruitType,s);
			}
		}

		public Sprite CreateSprite (string res)
		{
			Texture2D texture = Instantiate(Resources.Load(res)) as Texture2D;
			// The rect takes the bottom-left 100x100 pixels with a centred pivot, so each texture
			// must be at least that size.
			return Sprite.Create (texture, new Rect (0, 0, 100, 100), new Vector2 (0.5f, 0.5f)); 
		}

		public FruitSprites GetSprites(FruitType type)
		{
			return m_fruitSpriteMap[type];
		}
		
	}
}

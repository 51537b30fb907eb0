using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	/// <summary>
	/// A batch of fruits cleared by one bomb. The shared static set keeps a fruit from joining two
	/// batches until FruitsClear runs after the whole clear.
	/// </summary>
	public class DestoryListItem
	{
		private static List<Fruit> AllDestoryFruits;
		private List<Fruit> m_DestoryFruits;
		public bool is_empty;
		public DestoryListItem(){
			m_DestoryFruits = new List<Fruit>(); 
		}
		public void DestoryListFruits(){
			
			
			// Scores the batch size before the animations start; the fruits leave the list one by
			// one as each fade ends.
			Game.Instance.PlugAddScore (m_DestoryFruits.Count);
			foreach(Fruit fruit in m_DestoryFruits){
				fruit.Eliminate (false);
			}
		}

		//已经销毁的水果.
		public void AddFruits(Fruit fruit){
			if (DestoryListItem.AllDestoryFruits == null) {
				DestoryListItem.AllDestoryFruits = new List<Fruit>();
			}
			if (!DestoryListItem.AllDestoryFruits.Contains(fruit)) {
				m_DestoryFruits.Add(fruit);
				DestoryListItem.AllDestoryFruits.Add(fruit);
			}
		}

		public bool RemovFruits(Fruit fruit){
			if(m_DestoryFruits.Contains(fruit)){
				m_DestoryFruits.Remove(fruit);
				return true;
			}
			return false;
		}

		public static void FruitsClear(){
			if (DestoryListItem.AllDestoryFruits == null) {

				return;
			}
			DestoryListItem.AllDestoryFruits.Clear ();
		}

		public int ListSize(){
			return m_DestoryFruits.Count;
		}
	}
}

/*
 * Gathers fruits into a batch, then scores the batch by its size and eliminates each fruit in it.
 * A static list shared by all batches keeps a fruit in at most one batch until FruitsClear empties
 * that list.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssemblyCSharp
{
	public class DestroyListItem
	{
		private static List<Fruit> AllDestroyFruits;
		private List<Fruit> m_DestroyFruits;
		public bool is_empty;
		public DestroyListItem(){
			m_DestroyFruits = new List<Fruit>(); 
		}
		public void DestroyListFruits(){
			
			
			Game.Instance.PlugAddScore (m_DestroyFruits.Count);
			foreach(Fruit fruit in m_DestroyFruits){
				fruit.Eliminate (false);
			}
		}

		//已经销毁的水果.
		public void AddFruits(Fruit fruit){
			if (DestroyListItem.AllDestroyFruits == null) {
				DestroyListItem.AllDestroyFruits = new List<Fruit>();
			}
			// A fruit already taken by any batch is skipped, so it is not scored or eliminated a
			// second time.
			if (!DestroyListItem.AllDestroyFruits.Contains(fruit)) {
				m_DestroyFruits.Add(fruit);
				DestroyListItem.AllDestroyFruits.Add(fruit);
			}
		}

		public bool RemoveFruits(Fruit fruit){
			if(m_DestroyFruits.Contains(fruit)){
				m_DestroyFruits.Remove(fruit);
				return true;
			}
			return false;
		}

		public static void FruitsClear(){
			if (DestroyListItem.AllDestroyFruits == null) {

				return;
			}
			DestroyListItem.AllDestroyFruits.Clear ();
		}

		public int ListSize(){
			return m_DestroyFruits.Count;
		}
	}
}

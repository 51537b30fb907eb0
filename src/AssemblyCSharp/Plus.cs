/*
 * Shows a bomb marker on a fruit. An Init method sets the bomb type and sprite and makes the
 * marker visible, and EffectActivating hands the owning fruit, set through Parents beforehand, to
 * the matching FruitMgr bomb method. It then hides the marker and resets the type.
 */
using UnityEngine;

namespace AssemblyCSharp
{
    public class Plus:MonoBehaviour
    {
        private Fruit m_Parents;
        private float m_plusTime ;//加号出现时间
        public Fruit Parents{
            set{
                m_Parents = value;
            }
        }
        public SpriteRenderer m_sprite;
        public PlusType m_plusType= PlusType.None;

        public void Init_PlusTime(int time1)
        {
        }
        public void Init_PlusShowTime()
        {
        }

        /*小炸弹*/
        public void Init_PlusSmallBomb()
        {
            m_plusType = PlusType.SmallBomb;
            m_sprite.sprite = Fruit.CreateSprite("plug_炸弹");
            gameObject.SetActive(true);
        }
        /*大炸弹*/
        public void Init_PlusBigBomb()
        {
            m_plusType = PlusType.BigBomb;
            m_sprite.sprite =Fruit.CreateSprite("plug_超级炸弹");
            gameObject.SetActive(true);
        }
        /*特大炸弹*/
        public void Init_PlusBigBombCross()
        {
            m_plusType = PlusType.BigBombCross;
            m_sprite.sprite =Fruit.CreateSprite("plug_彩虹炸弹");
            gameObject.SetActive(true);
        }
        /*不激活状态*/
        public void Init_PlusNone()
        {
            // With the type at None, a later EffectActivating returns without effect.
            gameObject.SetActive(false);
            m_plusType = PlusType.None;
        }

        /*允许执行特殊效果*/
        public void EffectActivating()
        {

            // Each case resets the type before calling FruitMgr, so a nested activation during the
            // blast returns here.
            if(m_plusType == PlusType.None)return;
            switch(m_plusType)
            {
                case PlusType.BigBombCross:
                    m_plusType = PlusType.None;
                    FruitMgr.Instance.BigPlusBombCross(m_Parents);
                    break;
                case PlusType.Bomb:
                    m_plusType = PlusType.None;
                    FruitMgr.Instance.PlusBomb(m_Parents);
                    break;
                case PlusType.BigBomb:
                    m_plusType = PlusType.None;
                    FruitMgr.Instance.PlusBigBomb(m_Parents);
                    break;
                case PlusType.SmallBomb:
                    m_plusType = PlusType.None;
                    FruitMgr.Instance.PlusSmallBomb(m_Parents);
                    break;
                default:break;
            }

            gameObject.SetActive(false);

            m_plusType = PlusType.None;
            //执行之后消失
        }
    }
}

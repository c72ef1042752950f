/*
 * Gives other code three boolean flags (target, dock and attack available) that read and set the
 * on/off state of HUD elements, found by element type in HUDElements. Each access searches the
 * list again.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZentaVia.Games.Belter
{
    public class HUDDisplayScript : MonoBehaviour
    {
        public List<HUDElementScript> HUDElements;

        private void Start()
        {
        }

        public bool TargetAvailable 
        { 
            get
            {
                // Enumerable.First throws InvalidOperationException if no element has this type;
                // if several do, only the first is used.
                return HUDElements.First(he => he.HUDElementType == HUDELementTypes.MineIndicator).State;
            }
            set
            {
                HUDElements.First(he => he.HUDElementType == HUDELementTypes.MineIndicator).SetState(value);
            }
        }

        public bool DockAvailable
        {
            get
            {
                return HUDElements.First(he => he.HUDElementType == HUDELementTypes.DockIndicator).State;
            }
            set
            {
                HUDElements.First(he => he.HUDElementType == HUDELementTypes.DockIndicator).SetState(value);
            }
        }

        public bool EnemyAvailable
        {
            get
            {
                return HUDElements.First(he => he.HUDElementType == HUDELementTypes.AttackIndicator).State;
            }
            set
            {
                HUDElements.First(he => he.HUDElementType == HUDELementTypes.AttackIndicator).SetState(value);
            }
        }

        private void Update()
        {
        }
    }
}

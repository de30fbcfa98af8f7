/*
 * A slingshot-style launcher for its target. Initial subscribes OnUpdate to the Updater's frame
 * callback, and each frame Move reads the vertical and horizontal joystick buttons. While the
 * vertical stick is held, both axis values are recorded. On the frame it is released after a hold,
 * the target's mover gets a speed equal to that direction normalized and scaled by 205. The mover
 * is found on the target, or created through GS2System.HandleAffect, the first time it is needed.
 * ReturnGo removes the frame handler before handing back to the base class.
 */
namespace GS2
{
    using InputVH;
    using UnityEngine;

    public class SlingshotControlAffect : AffectBase
    {
        IMover _moveAff;
        /// <summary>
        /// True if the vertical stick was held on the previous update; Move uses it to detect the
        /// release edge exactly once.
        /// </summary>
        bool isPress;
        private IMover moveAff
        {
            get
            {
                if (_moveAff == null)
                {
                    _moveAff = target.GetAffet(typeof(IMover)) as IMover;
                    if (_moveAff == null)
                    {
                        // When the target has no mover, a line-move affect with zero starting
                        // speed and max speed 40 is built at the target's current position and
                        // rotation. If the returned object is not an IMover, the field stays null
                        // and the next access tries again.
                        LineMoveAffectCD lineMoveCD = new LineMoveAffectCD { speed = 0 , maxSpeed = 40};
                        AffectData data = new AffectData
                        {
                            affectID = OnlyIDSystem.Instance.GetMaxID(),
                            ownerUnitID = target.unitID,
                            lancherID = target.groupID,
                            level = OnlyIDSystem.Instance.GetMaxID(),
                            cdName = lineMoveCD,
                            affectTimes = null,
                            pos = this.target.transform.position ,
                            dir = this.target.transform.rotation.eulerAngles
                        };
                     _moveAff=  GS2.GS2System.HandleAffect(data)  as IMover;
                    }
                        
                }

              
                return _moveAff;
            }
        }
        public override void ReturnGo()
        {
            // Without this, OnUpdate would keep calling Move on an affect that has already been
            // returned.
            SingletonBehaviour<Updater>.Instance.onUpdate -= OnUpdate;
            base.ReturnGo();
        }
        public override void InitialAffectCData(AffectConfigData cData)
        {
            base.InitialAffectCData(cData);
        }
        public override void Initial(AffectData msg)
        {
            // ReturnGo removes this same handler, so each Initial must be matched by one ReturnGo,
            // or Move runs more than once per frame.
            SingletonBehaviour<Updater>.Instance.onUpdate += OnUpdate;
        }

        void OnUpdate(float dt)
        {
            Move();
        }

        private IButton _forward;
        private IButton forward
        {
            get
            {
                // Looked up on first use. If the joystick map is missing, an error is logged and
                // null is returned, and the lookup is retried on the next access.
                if (_forward == null)
                {
                    if (InputMgr.ContainsMap(JoyKeyNames.VerticalJoy))
                    {
                        _forward = InputMgr.GetButton(JoyKeyNames.VerticalJoy);
                    }
                    else
                    {
                        Debug.LogError(" 找不到指定摇杆！ ");
                    }
                }
                return _forward;
            }
        }
        private IButton _hori;
        private IButton hori
        {
            get
            {
                if (_hori == null)
                {
                    if (InputMgr.ContainsMap(JoyKeyNames.HorizontalJoy))
                    {
                        _hori = InputMgr.GetButton(JoyKeyNames.HorizontalJoy);
                    }
                    else
                    {
                        Debug.LogError(" 找不到指定摇杆！ ");
                    }
                }
                return _hori;
            }
        }
        float v;
        float h;
        void Move()
        {
            // v and h follow the stick only while it is held, so after release they keep the last
            // held values, which the launch uses.
            if (forward.IsHeld())
            {
                v = forward.GetCurrentValue();
                h = hori.GetCurrentValue();
            }
            // isPress still holds the previous frame's state here. Example: last held values h =
            // 0.3, v = 0.4 normalize to (0.6, 0, 0.8), giving a speed of (123, 0, 164).
            if (isPress && forward.IsUp())
            {
                Vector3 vec3 = new Vector3(h, 0, v).normalized;
                moveAff.SetSpeed(vec3 * 205);
            }

            // Updated after the launch check so that check sees the previous frame's state.
            if (forward.IsHeld()) isPress = true;
            else if (forward.IsUp()) isPress = false;
        }
    }
}

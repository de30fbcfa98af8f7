/*
 * Protobuf-serialisable copy of a GameViewCamera's state. ReadFromImpl copies Rect and Depth into
 * the tagged members after the base class reads its own state, and WriteToImpl applies them back
 * to the object returned by the base write.
 */
using System;
using ProtoBuf;
using UnityEngine;
using UnityEngine.Battlehub.SL2;

namespace Battlehub.RTEditor
{

    namespace SL2
    {
        [ProtoContract]
        public class PersistentGameViewCamera : PersistentMonoBehaviour
        {
            /// <summary>
            /// Tags 258 and 259 identify these members in saved data, so changing them stops
            /// earlier data from reading back into them.
            /// </summary>
            [ProtoMember(258)]
            public PersistentRect Rect;
            [ProtoMember(259)]
            public Int32 Depth;

            protected override void ReadFromImpl(object obj)
            {
                base.ReadFromImpl(obj);
                GameViewCamera uo = (GameViewCamera)obj;
                // Goes through PersistentRect's conversion, so the saved form stays
                // independent of UnityEngine.Rect.
                Rect = uo.Rect;
                Depth = uo.Depth;

            }

            protected override object WriteToImpl(object obj)
            {
                obj = base.WriteToImpl(obj);
                GameViewCamera uo = (GameViewCamera)obj;
                uo.Rect = Rect;
                uo.Depth = Depth;

                return uo;
            }
        }
    }
}

using UnityEngine;

namespace GS2
{
    /// <summary>
    ///  affect 的 针对 一个 unit 都 是一样的，用 times 来制造 随机性
    ///  所以 只有 一个。          
    /// 
    /// </summary>
    public class AffectTime
    {
        /// <summary>
        /// Both methods are empty and the class holds no state.
        /// </summary>
        private void Start()
        {
        }

        void Update()
        {
            
        }
    }
}

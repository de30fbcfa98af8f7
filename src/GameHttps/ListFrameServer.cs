/*
 * Message shapes for one server command: a request and response envelope with default cmd 10062,
 * and a ranking entry with identity, time and rank.
 */
using System.Collections;
using UnityEngine;

namespace GameHttps
{
    public class ListFrameData
    {
        public string token;
        public int errCode = 0;
        public string err;
        public int cmd = 10062;
        public Hashtable message = new Hashtable();      
    }

    public class ListFrameRankData
    {
        public string accId;
        public string nickName;
        public double time;
        public int rank;
    }
}

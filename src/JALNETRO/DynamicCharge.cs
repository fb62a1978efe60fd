using System.Collections.Generic;

namespace JALNETRO
{
    /// <summary>
    /// The server's dynamic charge settings as they came (empty when the server gave none).
    /// </summary>
    public class DynamicCharge
    {
        public Dictionary<string, object> data = new Dictionary<string, object>();
    }
}

using System;
using Newtonsoft.Json.Linq;

namespace Piper
{
    public partial class TaskDigest
    {
        public void Process(JObject jReq) => throw new NotImplementedException();
    }
}

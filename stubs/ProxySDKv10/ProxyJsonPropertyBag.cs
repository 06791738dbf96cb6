// Stand-in for the ProxySDKv10 JSON property bag (COM): parses a JSON object and serves its
// properties through IPropertyBag2.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization;
using PROXY.OLE.Interop;

namespace ProxySDKv10
{
    public class ProxyJsonPropertyBag : IPropertyBag2
    {
        private List<KeyValuePair<string, object>> properties_ = new List<KeyValuePair<string, object>>();

        /// <summary>
        /// errors is empty when json is an object, else it says where the syntax is wrong.
        /// </summary>
        public void SetContentsAsJsonString(string json, out string errors)
        {
            errors = "";
            try
            {
                Dictionary<string, object> contents = new JavaScriptSerializer().DeserializeObject(json) as Dictionary<string, object>;
                if (contents == null)
                {
                    errors = "The JSON text is not an object.";
                    return;
                }
                properties_ = contents.ToList();
            }
            catch (ArgumentException e)
            {
                errors = e.Message;
            }
        }

        public void Read(uint cProperties, PROPBAG2[] pPropBag, IErrorLog pErrLog, object[] pvarValue, int[] phrError)
        {
            for (int i = 0; i < cProperties; i++)
            {
                string name = pPropBag[i].pstrName;
                int index = properties_.FindIndex(p => p.Key == name);
                pvarValue[i] = index >= 0 ? properties_[index].Value : null;
                phrError[i] = index >= 0 ? 0 : unchecked((int)0x80070057);
            }
        }

        public void Write(uint cProperties, PROPBAG2[] pPropBag, ref object pvarValue)
        {
            throw new NotSupportedException();
        }

        public void CountProperties(out uint pcProperties)
        {
            pcProperties = (uint)properties_.Count;
        }

        public void GetPropertyInfo(uint iProperty, uint cProperties, PROPBAG2[] pPropBag, out uint pcProperties)
        {
            pcProperties = 0;
            for (uint i = 0; i < cProperties && iProperty + i < properties_.Count; i++)
            {
                pPropBag[i].pstrName = properties_[(int)(iProperty + i)].Key;
                pcProperties++;
            }
        }

        public void LoadObject(string pstrName, uint dwHint, object punkObject, IErrorLog pErrLog)
        {
            throw new NotSupportedException();
        }
    }
}

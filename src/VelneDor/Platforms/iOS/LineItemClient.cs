/*
 * Reads one native line item through a raw handle. Each getter passes the handle to the matching
 * Externs call and converts the result: ints are cast to AdType or Network, the server-extras
 * string is parsed as JSON into a dictionary, and the ad unit handle is wrapped in AdUnitClient.
 */
using System;
using System.Collections.Generic;
using VelneDor.Api;
using VelneDor.Common;
using UnityEngine;

namespace VelneDor.Platforms.iOS
{
    public class LineItemClient : ILineItemClient
    {
        private IntPtr mLineItem;

        public LineItemClient(IntPtr lineItem)
        {
            mLineItem = lineItem;
        }

        public string GetMediationVersion()
        {
            return Externs.TXADGetLineItemMediationVersion(mLineItem);
        }

        public String GetName()
        {
            return Externs.TXADGetLineItemName(mLineItem);
        }

        public AdType GetAdType()
        {
            // Enum casts do not validate, so an int with no matching member becomes an unnamed
            // AdType value.
            return (AdType)Externs.TXADGetLineItemAdType(mLineItem);
        }

        public Network GetNetwork()
        {
            // The same unchecked cast applies to Network.
            return (Network)Externs.TXADGetLineItemNetwork(mLineItem);
        }

        public Int32 GetPriority()
        {
            return Externs.TXADGetLineItemPriority(mLineItem);
        }

        public float GetEcpm()
        {
            return Externs.TXADGetLineItemEcpm(mLineItem);
        }

        public Int32 GetRequestTimeOut()
        {
            return Externs.TXADGetLineItemRequestTimeOut(mLineItem);
        }
        public Boolean IsHeaderBidding()
        {
            return Externs.TXADGetLineItemIsHeaderBidding(mLineItem);
        }

        public Int32 GetHeaderBiddingTimeOut()
        {
            return Externs.TXADGetLineItemHeaderBiddingTimeOut(mLineItem);
        }

        public Dictionary<String, String> GetServerExtras()
        {
            var extras = new Dictionary<String, String>();
            // The cast requires the JSON to parse as an object. For example, {"k":"v"} yields one
            // entry, k mapped to v, with each value converted to a string.
            JSONObject obj = (JSONObject)JSONNode.Parse(Externs.TXADGetLineItemServerExtras(mLineItem));
            foreach (var iter in obj)
            {
                extras.Add(iter.Key, (String)iter.Value);
            }

            return extras;
        }

        public String GetNetworkAdUnitId()
        {
            return Externs.TXADGetLineItemNetworkAdUnitId(mLineItem);
        }

        public AdUnit GetAdUnit()
        {
            // Wraps the ad unit handle without releasing it.
            return new AdUnit(new AdUnitClient(Externs.TXADGetLineItemAdUnit(mLineItem)));
        }
    }
}

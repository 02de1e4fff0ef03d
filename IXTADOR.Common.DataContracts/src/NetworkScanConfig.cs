using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using IXTADOR.Common.Common;

namespace IXTADOR.Common.DataContracts
{
    /// <summary>
    /// Configuration used to specify network ip address ranges to scan
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType(typeof(IpAddressRange))]
    [KnownType(typeof(IpAddressSingle))]
    [KnownType(typeof(IpAddressSubnetMask))]
    public class NetworkScanConfig
    {
        /// <summary>
        /// Collection of network scan definitions i.e. IpAddressRange or IpAddressSingle
        /// </summary>
        [DataMember]
        public IList<ISubnet> Subnets { get; set; }

        /// <summary>
        /// Used by the UI to determine what level of confirmation should be updated based on the amount of ip addresses we scan
        /// </summary>
        [DataMember]
        public int AllowedIPAddressCount { get; set; }

        /// <summary>
        /// Simple function to convert an IP Address to int. This allows ranges to be set and compared.
        /// </summary>
        /// <param name="ipAddress"> IP Address to convert </param>
        /// <returns> int representing IP Address </returns>
        private static uint ConvertToInt(IPAddress ipAddress)
        {
            // Same packing as IpAddressRange: the first octet ends up most significant.
            return ipAddress.ToString().Split('.').Aggregate((uint)0, (current, octet) => (current << 8) ^ System.Convert.ToUInt32(octet));
        }

        /// <summary>
        /// Reverses octet order. The IPAddress(long) constructor treats its value as network-order
        /// bytes in little-endian memory, so a host value built by ConvertToInt comes out with its
        /// octets reversed, and this swaps them back.
        /// </summary>
        private static IPAddress ConvertFromReversed(IPAddress ipAddress)
        {
            var split = ipAddress.ToString().Split('.');
            return IPAddress.Parse(split[3] + "." + split[2] + "." + split[1] + "." + split[0]);
        }

        private static IPAddress IncrementIPAddress(IPAddress ipAddress)
        {
            return ConvertFromReversed(new IPAddress(ConvertToInt(ipAddress) + 1));
        }

        private static IPAddress DecrementIPAddress(IPAddress ipAddress)
        {
            return ConvertFromReversed(new IPAddress(ConvertToInt(ipAddress) - 1));
        }

        /// <summary>
        /// Returns a count of the total number of IP Addresses that this configuration equates to - taking into consideration excluded IP Addresses
        /// </summary>
        /// <returns> Count of used IP Addresses </returns>
        public int GetIPAddressCount()
        {
            // Holds the included addresses as ranges that are meant not to overlap. The excluded
            // entries are subtracted only after every inclusion has been merged in.
            var rangesToUse = new List<IIpAddressRange>();

            // Assumes Subnets is not null. Inclusions are processed in list order, so the result
            // of trimming depends on that order.
            foreach (var subnet in Subnets.Where(x => !x.Excluded))
            {
                if (subnet is IIpAddressSingle)
                {
                    var single = subnet as IIpAddressSingle;
                    bool skip = false;
                    // The loop walks a snapshot via ToList, because the list may be modified while
                    // it is being walked.
                    foreach (var range in rangesToUse.ToList())
                    {
                        if (range.Contains(single.IpAddress))
                        {
                            skip = true;
                            break;
                        }
                    }

                    if (skip)
                    {
                        continue;
                    }

                    // A single address is stored as a one-address range, so that later exclusions
                    // can split or trim it like any other range.
                    rangesToUse.Add(new IpAddressRange
                    {
                        StartIpAddress = single.IpAddress,
                        EndIpAddress = single.IpAddress
                    });
                }
                else if (subnet is IIpAddressRange)
                {
                    // A copy is trimmed, so the configuration's stored start and end values stay.
                    var range = subnet as IIpAddressRange;
                    range = new IpAddressRange { StartIpAddress = range.StartIpAddress, EndIpAddress = range.EndIpAddress };
                    bool skip = false;
                    foreach (var exists in rangesToUse.ToList())
                    {
                        if (exists.Contains(range.StartIpAddress) && exists.Contains(range.EndIpAddress))
                        {
                            // Range is already contained in another range, so skip it
                            skip = true;
                            break;
                        }

                        // Trimming against one existing range can leave the new range overlapping
                        // another range that was already checked earlier in this pass.
                        if (exists.Contains(range.StartIpAddress) && !exists.Contains(range.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            var newStartIPAddress = IncrementIPAddress(exists.EndIpAddress);
                            range.StartIpAddress = newStartIPAddress;
                        }
                        else if (!exists.Contains(range.StartIpAddress) && exists.Contains(range.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            var newEndIPAddress = DecrementIPAddress(exists.StartIpAddress);
                            range.EndIpAddress = newEndIPAddress;
                        }
                        else if (!exists.Contains(range.StartIpAddress) && !exists.Contains(range.EndIpAddress) &&
                                 range.Contains(exists.StartIpAddress) && range.Contains(exists.EndIpAddress))
                        {
                            // This entire range is contained within another range so remove the existing range that is contained
                            rangesToUse.Remove(exists);
                        }
                    }

                    // A range trimmed down to a single address is dropped here, even though it
                    // still covers one address.
                    if (skip || Equals(range.StartIpAddress, range.EndIpAddress))
                    {
                        continue;
                    }

                    rangesToUse.Add(range);
                }
                else if (subnet is IIpAddressSubnetMask)
                {
                    var subnetMask = subnet as IIpAddressSubnetMask;
                    // The mask is expanded to its usable host range first, and then merged the
                    // same way as a range.
                    var rangeMask = subnetMask.GetRange();
                    bool skip = false;
                    foreach (var exists in rangesToUse.ToList())
                    {
                        if (exists.Contains(rangeMask.StartIpAddress) && exists.Contains(rangeMask.EndIpAddress))
                        {
                            // Range is already contained in another range, so skip it
                            skip = true;
                            break;
                        }

                        if (exists.Contains(rangeMask.StartIpAddress) && !exists.Contains(rangeMask.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            var newStartIPAddress = IncrementIPAddress(exists.EndIpAddress);
                            rangeMask.StartIpAddress = newStartIPAddress;
                        }
                        else if (!exists.Contains(rangeMask.StartIpAddress) && exists.Contains(rangeMask.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            var newEndIPAddress = DecrementIPAddress(exists.StartIpAddress);
                            rangeMask.EndIpAddress = newEndIPAddress;

                        }
                        else if (!exists.Contains(rangeMask.StartIpAddress) && !exists.Contains(rangeMask.EndIpAddress) &&
                                 rangeMask.Contains(exists.StartIpAddress) && rangeMask.Contains(exists.EndIpAddress))
                        {
                            // This entire range is contained within another range so remove the existing range that is contained
                            rangesToUse.Remove(exists);
                        }
                    }

                    // This uses reference ==, not Equals, so two equal but separate addresses do
                    // not count as the same here.
                    if (skip || rangeMask.StartIpAddress == rangeMask.EndIpAddress)
                    {
                        continue;
                    }
                        
                    rangesToUse.Add(rangeMask);
                }
            }

            // Exclusions are applied by shrinking, splitting or removing the included ranges, each
            // exclusion in list order.
            foreach (var subnet in Subnets.Where(x => x.Excluded))
            {
                if (subnet is IIpAddressSingle)
                {
                    var single = subnet as IIpAddressSingle;
                    foreach (var range in rangesToUse.ToList())
                    {
                        // The excluded address is compared against every current range, because
                        // ranges can be added during the loop's snapshot.
                        if (range.Contains(single.IpAddress))
                        {
                            if (single.IpAddress.Equals(range.StartIpAddress))
                            {
                                // IP is at start of range adjust start of range to be +1 of the IP
                                range.StartIpAddress = IncrementIPAddress(range.StartIpAddress);
                            }
                            else if (single.IpAddress.Equals(range.EndIpAddress))
                            {
                                // IP is at end of range adjust end of range to be -1 of the IP
                                range.EndIpAddress = DecrementIPAddress(range.EndIpAddress);
                            }
                            else
                            {
                                // An address in the middle of a range splits it in two. For
                                // example, excluding .50 from .1 to .100 leaves .1 to .49 and .51
                                // to .100.
                                var firstRange = new IpAddressRange { StartIpAddress = range.StartIpAddress, EndIpAddress = DecrementIPAddress(single.IpAddress) };
                                var secondRange = new IpAddressRange { StartIpAddress = IncrementIPAddress(single.IpAddress), EndIpAddress = range.EndIpAddress };
                                rangesToUse.Remove(range);
                                rangesToUse.Add(firstRange);
                                rangesToUse.Add(secondRange);
                            }
                        }
                    }
                }
                else if (subnet is IIpAddressRange)
                {
                    var range = subnet as IIpAddressRange;
                    foreach (var exists in rangesToUse.ToList())
                    {
                        // The exclusion lies wholly inside this range: it is removed, trimmed at
                        // one end, or split around the exclusion.
                        if (exists.Contains(range.StartIpAddress) && exists.Contains(range.EndIpAddress))
                        {
                            if (range.StartIpAddress.Equals(exists.StartIpAddress) &&
                                range.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // Equal ranges
                                rangesToUse.Remove(exists);
                            }
                            else if (range.StartIpAddress.Equals(exists.StartIpAddress) &&
                                     !range.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // StartIP is at the beginning of the existing range - increase start of existing range
                                exists.StartIpAddress = IncrementIPAddress(range.EndIpAddress);
                            }
                            else if (!range.StartIpAddress.Equals(exists.StartIpAddress) &&
                                     range.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // EndIp is at the end of the existing range - decrease end of the existing range
                                exists.EndIpAddress = DecrementIPAddress(range.StartIpAddress);
                            }
                            else
                            {
                                // StartIp and EndIP are both in the middle of the existing range
                                var firstRange = new IpAddressRange { StartIpAddress = exists.StartIpAddress, EndIpAddress = DecrementIPAddress(range.StartIpAddress) };
                                // The remainder after the exclusion starts one address past its
                                // end.
                                var secondRange = new IpAddressRange { StartIpAddress = IncrementIPAddress(range.EndIpAddress), EndIpAddress = exists.EndIpAddress };
                                rangesToUse.Remove(exists);
                                rangesToUse.Add(firstRange);
                                rangesToUse.Add(secondRange);
                            }
                        }
                        else if (exists.Contains(range.StartIpAddress) && !exists.Contains(range.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            if (range.StartIpAddress.Equals(exists.StartIpAddress))
                            {
                                // An exclusion that starts at this range's start and runs past its
                                // end covers the whole range.
                                rangesToUse.Remove(exists);
                            }
                            else
                            {
                                // An exclusion that starts inside the range and runs past its end
                                // cuts off the tail.
                                exists.EndIpAddress = DecrementIPAddress(range.StartIpAddress);
                            }
                        }
                        else if (!exists.Contains(range.StartIpAddress) && exists.Contains(range.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            if (range.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // An exclusion that ends at this range's end and starts before its
                                // start covers the whole range.
                                rangesToUse.Remove(exists);
                            }
                            else
                            {
                                // An exclusion that starts before the range and ends inside it
                                // cuts off the head.
                                exists.StartIpAddress = IncrementIPAddress(range.EndIpAddress);
                            }
                        }
                        else if (!exists.Contains(range.StartIpAddress) && !exists.Contains(range.EndIpAddress) &&
                                 range.Contains(exists.StartIpAddress) && range.Contains(exists.EndIpAddress))
                        {
                            // This entire range is contained within another range so remove the existing range that is contained
                            rangesToUse.Remove(exists);
                        }
                    }
                }
                else if (subnet is IIpAddressSubnetMask)
                {
                    var subnetMask = subnet as IIpAddressSubnetMask;
                    // The excluded mask is also reduced to its usable hosts, so its network and
                    // broadcast addresses are not excluded.
                    var rangeMask = subnetMask.GetRange();
                    foreach (var exists in rangesToUse.ToList())
                    {
                        if (exists.Contains(rangeMask.StartIpAddress) && exists.Contains(rangeMask.EndIpAddress))
                        {
                            if (rangeMask.StartIpAddress.Equals(exists.StartIpAddress) &&
                                rangeMask.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // Equal ranges
                                rangesToUse.Remove(exists);
                            }
                            else if (rangeMask.StartIpAddress.Equals(exists.StartIpAddress) &&
                                     !rangeMask.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // StartIP is at the beginning of the existing range - increase start of existing range
                                exists.StartIpAddress = IncrementIPAddress(rangeMask.EndIpAddress);
                            }
                            else if (!rangeMask.StartIpAddress.Equals(exists.StartIpAddress) &&
                                     rangeMask.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                // EndIp is at the end of the existing range - decrease end of the existing range
                                exists.EndIpAddress = DecrementIPAddress(rangeMask.StartIpAddress);
                            }
                            else
                            {
                                // StartIp and EndIP are both in the middle of the existing range
                                var firstRange = new IpAddressRange { StartIpAddress = exists.StartIpAddress, EndIpAddress = DecrementIPAddress(rangeMask.StartIpAddress) };
                                var secondRange = new IpAddressRange { StartIpAddress = IncrementIPAddress(rangeMask.EndIpAddress), EndIpAddress = exists.EndIpAddress };
                                rangesToUse.Remove(exists);
                                rangesToUse.Add(firstRange);
                                rangesToUse.Add(secondRange);
                            }
                        }
                        else if (exists.Contains(rangeMask.StartIpAddress) && !exists.Contains(rangeMask.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            if (rangeMask.StartIpAddress.Equals(exists.StartIpAddress))
                            {
                                rangesToUse.Remove(exists);
                            }
                            else
                            {
                                exists.EndIpAddress = DecrementIPAddress(rangeMask.StartIpAddress);
                            }
                        }
                        else if (!exists.Contains(rangeMask.StartIpAddress) && exists.Contains(rangeMask.EndIpAddress))
                        {
                            // This is a partial range that needs correcting
                            if (rangeMask.EndIpAddress.Equals(exists.EndIpAddress))
                            {
                                rangesToUse.Remove(exists);
                            }
                            else
                            {
                                exists.StartIpAddress = IncrementIPAddress(rangeMask.EndIpAddress);
                            }
                        }
                        else if (!exists.Contains(rangeMask.StartIpAddress) && !exists.Contains(rangeMask.EndIpAddress) &&
                                 rangeMask.Contains(exists.StartIpAddress) && rangeMask.Contains(exists.EndIpAddress))
                        {
                            // This entire range is contained within another range so remove the existing range that is contained
                            rangesToUse.Remove(exists);
                        }
                    }
                }
            }

            // The per-range counts are summed in int; the total assumes the ranges no longer
            // overlap.
            var total = 0;
            foreach (var range in rangesToUse)
            {
                total += GetIpAddressCountFromRange(range);
            }

            return total;
        }

        /// <summary>
        /// Counts the addresses in an inclusive range by stepping up one address at a time from
        /// start to end.
        /// </summary>
        private static int GetIpAddressCountFromRange(IIpAddressRange range)
        {
            var startBytes = range.StartIpAddress.GetAddressBytes();
            var endBytes = range.EndIpAddress.GetAddressBytes();

            // The start is taken as one address before the real start, so that the steps count
            // both ends. For example, .10 to .12 counts 3.
            var ipByte1 = System.Convert.ToUInt16(startBytes[3])-1;
            var ipByte2 = System.Convert.ToUInt16(endBytes[3]);
            var ipByte3 = System.Convert.ToUInt16(startBytes[2]);
            var ipByte4 = System.Convert.ToUInt16(endBytes[2]);
            var ipByte5 = System.Convert.ToUInt16(startBytes[1]);
            var ipByte6 = System.Convert.ToUInt16(endBytes[1]);
            var ipByte7 = System.Convert.ToUInt16(startBytes[0]);
            var ipByte8 = System.Convert.ToUInt16(endBytes[0]);

            var startVal = ipByte7 * 16777216 + ipByte5 * 65536 + ipByte3 * 256 + ipByte1;
            var endVal = ipByte8 * 16777216 + ipByte6 * 65536 + ipByte4 * 256 + ipByte2;
            // A start above the end is an emptied range and counts zero.
            if (startVal > endVal)
            {
                return 0;
            }

            var ipCount = 0;
            // Carries over into the next octet when one reaches 255. The number of iterations
            // equals the size of the range, so the run time grows with the size of the range.
            while (ipByte8 != ipByte7 || ipByte6 != ipByte5 || ipByte4 != ipByte3 || ipByte2 != ipByte1)
            {
                if (ipByte1 < 255)
                {
                    ipByte1++;
                }
                else if (ipByte3 < 255)
                {
                    ipByte3++;
                    ipByte1 = 0;
                }
                else if (ipByte5 < 255)
                {
                    ipByte5++;
                    ipByte3 = 0;
                    ipByte1 = 0;
                }
                else if (ipByte7 < 255)
                {
                    ipByte7++;
                    ipByte5 = 0;
                    ipByte3 = 0;
                    ipByte1 = 0;
                }

                ipCount++;
            }

            return ipCount;
        }
    }
}

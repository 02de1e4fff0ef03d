// Stand-in for the vendor library Heijden.DNS (not served by any registry): the members that
// LANRITOR.NetworkTools.ZeroConf calls. Messages are built and parsed by the served package DNS
// (DNS.Protocol); names come back as Heijden wrote them, labels joined by '.' with a trailing '.'.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using DNS.Protocol;
using DNS.Protocol.ResourceRecords;

namespace Heijden.DNS
{
    public enum Type : ushort { A = 1, NS = 2, CNAME = 5, SOA = 6, PTR = 12, MX = 15, TXT = 16, AAAA = 28, SRV = 33 }

    public enum QType : ushort { A = 1, PTR = 12, TXT = 16, SRV = 33, ANY = 255 }

    public enum QClass : ushort { IN = 1, ANY = 255 }

    public class Header
    {
        public ushort ID;
        public bool RD;
        public ushort ANCOUNT;
        public ushort ARCOUNT;
    }

    public class Question
    {
        public string QName;
        public QType QType;
        public QClass QClass;

        public Question(string qname, QType qtype, QClass qclass)
        {
            QName = qname;
            QType = qtype;
            QClass = qclass;
        }
    }

    public class Request
    {
        public Header header = new Header();
        public List<Question> Questions = new List<Question>();

        public void AddQuestion(Question question)
        {
            Questions.Add(question);
        }

        /// <summary>The request in DNS wire format.</summary>
        public byte[] Data
        {
            get
            {
                global::DNS.Protocol.Request request = new global::DNS.Protocol.Request();
                request.Id = header.ID;
                request.RecursionDesired = header.RD;
                foreach (Question q in Questions)
                    request.Questions.Add(new global::DNS.Protocol.Question(new Domain(q.QName.TrimEnd('.')), (RecordType)q.QType, (RecordClass)q.QClass));
                return request.ToArray();
            }
        }
    }

    public abstract class Record
    {
    }

    public class RecordA : Record
    {
        public IPAddress Address;
        public override string ToString() { return Address.ToString(); }
    }

    public class RecordPTR : Record
    {
        public string PTRDNAME;
        public override string ToString() { return PTRDNAME; }
    }

    public class RecordTXT : Record
    {
        public List<string> TXT = new List<string>();
        public override string ToString() { return string.Join(" ", TXT); }
    }

    public class RecordUnknown : Record
    {
        public byte[] RDATA;
    }

    public class RR
    {
        public Type Type;
        public QClass Class;
        public string NAME;
        public uint TTL;
        public Record RECORD;
    }

    public class AnswerRR : RR
    {
    }

    public class AdditionalRR : RR
    {
    }

    public class Response
    {
        public Header header = new Header();
        public List<AnswerRR> Answers = new List<AnswerRR>();
        public List<AdditionalRR> Additionals = new List<AdditionalRR>();
        /// <summary>The end point the message came from.</summary>
        public IPEndPoint Server;

        public Response(IPEndPoint server, byte[] data)
        {
            Server = server;
            global::DNS.Protocol.Response response = global::DNS.Protocol.Response.FromArray(data);
            header.ID = (ushort)response.Id;
            header.ANCOUNT = (ushort)response.AnswerRecords.Count;
            header.ARCOUNT = (ushort)response.AdditionalRecords.Count;
            foreach (IResourceRecord record in response.AnswerRecords)
                Answers.Add(Fill(new AnswerRR(), record));
            foreach (IResourceRecord record in response.AdditionalRecords)
                Additionals.Add(Fill(new AdditionalRR(), record));
        }

        private static T Fill<T>(T rr, IResourceRecord record) where T : RR
        {
            rr.Type = (Type)record.Type;
            rr.Class = (QClass)((ushort)record.Class & 0x7FFF); // mDNS keeps the cache-flush flag in the top bit
            rr.NAME = Name(record.Name);
            rr.TTL = (uint)record.TimeToLive.TotalSeconds;
            if (record is IPAddressResourceRecord address && record.Type == RecordType.A)
                rr.RECORD = new RecordA { Address = address.IPAddress };
            else if (record is PointerResourceRecord pointer)
                rr.RECORD = new RecordPTR { PTRDNAME = Name(pointer.PointerDomainName) };
            else if (record is TextResourceRecord text)
                rr.RECORD = new RecordTXT { TXT = text.TextData.Select(s => s.ToString()).ToList() };
            else
                rr.RECORD = new RecordUnknown { RDATA = record.Data };
            return rr;
        }

        private static string Name(Domain domain)
        {
            return domain.ToString() + ".";
        }
    }
}

/*
 * Data contracts for the invoice list returned by ZwrocNiepobraneFakturyPB. There is one
 * NiepobranaFaktura per row the document service returns, wrapped in a reply that inherits the
 * error and authorization fields. Faktury keeps its null default when authorization fails or an
 * exception is thrown. It becomes an empty array when the service returns no rows.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ProfiBiznesWCF.Contracts
{
    [DataContract(Namespace = "http://service.example/")]
    public class NiepobranaFaktura
    {
        [DataMember]
        public string Numer { get; set; } = "";
        [DataMember]
        public string StatusPobrania { get; set; } = "";
        [DataMember]
        public int DokumentID { get; set; } = 0;
        [DataMember]
        public decimal WartoscNetto { get; set; } = default(decimal);
        [DataMember]
        public DateTime DataWystawienia { get; set; } = DateTime.MinValue;
        [DataMember]
        public DateTime TerminPlatnosci { get; set; } = DateTime.MinValue;
    }

    [DataContract(Namespace = "http://service.example/")]
    public class NiepobraneFakturyOdpowiedz : BladAutoryzacja
    {
        [DataMember]
        public NiepobranaFaktura[] Faktury { get; set; } = null;
    }
}

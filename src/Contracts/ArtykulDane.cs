/*
 * Data contract for one article's details, returned by ZwrocDaneArtykuluPB. It extends
 * BladAutoryzacja, so the same reply also carries the error text and the authorization flag. Every
 * string starts empty and every number zero, so a reply that stops at an authorization failure or
 * an exception still serializes with defined values.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ProfiBiznesWCF.Contracts
{
    [DataContract(Namespace = "http://service.example/")]
    public class ArtykulDane : BladAutoryzacja
    {
        /// <summary>
        /// Set to true only when the article lookup answers "-2" in its first field; all other
        /// members then keep their defaults.
        /// </summary>
        [DataMember]
        public bool BrakArtykulu { get; set; } = false;

        [DataMember]
        public string Prefiks { get; set; } = "";
        [DataMember]
        public string Indeks { get; set; } = "";
        [DataMember]
        public string Nazwa { get; set; } = "";
        [DataMember]
        public decimal CenaDetaliczna { get; set; } = default(decimal);
        [DataMember]
        public string NumerOryginalu { get; set; } = "";
        [DataMember]
        public string NumerDostawcy { get; set; } = "";
        [DataMember]
        public string Rodzaj { get; set; } = "";
        [DataMember]
        public int NumerStawkiVatMP { get; set; } = 0;
        [DataMember]
        public int NumerJednostkiMiaryMP { get; set; } = 0;
        [DataMember]
        public int ArtId { get; set; } = 0;
        [DataMember]
        public int RegeneracjaId { get; set; } = 0;
    }
}

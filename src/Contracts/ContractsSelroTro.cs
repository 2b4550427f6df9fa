/*
 * Defines WCF data contracts in the shared contract namespace: two record types and two response
 * wrappers that carry arrays of them. Both wrappers derive from BladAutoryzacja, so whatever
 * members it declares are serialized alongside the arrays. DataContractSerializer emits only
 * DataMember properties and matches them by name within this namespace, so renaming a property or
 * changing the namespace breaks existing clients.
 */
using System.Runtime.Serialization;

namespace ProfiBiznesWCF.Contracts
{
    [DataContract(Namespace = "http://selrotro.pl/")]
    public class PozycjaFaktury
    {
        /// <summary>
        /// The string properties default to empty, so a freshly built item serializes empty values
        /// rather than nil elements.
        /// </summary>
        [DataMember]
        public string Prefiks { get; set; } = "";
        [DataMember]
        public string Indeks { get; set; } = "";
        [DataMember]
        public string Nazwa { get; set; } = "";

        [DataMember]
        public decimal Cena { get; set; } = 0.0m;
        [DataMember]
        public decimal Ilosc { get; set; } = 0.0m;
        /// <summary>
        /// Defaults to "P" rather than empty, so an item whose marker is never set is still sent
        /// with that value.
        /// </summary>
        [DataMember]
        public string OznaczenieVat { get; set; } = "P";
        [DataMember]
        public decimal ProcentVat { get; set; } = 0.0m;

        [DataMember]
        public int PozId { get; set; } = 0;
        [DataMember]
        public int RegId { get; set; } = 0;


    }

    [DataContract(Namespace = "http://selrotro.pl/")]
    public class PozycjeFakturyOdpowiedz : BladAutoryzacja
    {
        /// <summary>
        /// This array has no initializer, so it stays null, and serializes as nil, until the
        /// service assigns it.
        /// </summary>
        [DataMember]
        public PozycjaFaktury[] Pozycje { get; set; }
    }



    [DataContract(Namespace = "http://selrotro.pl/")]
    public class StanCenaZamowienie
    {
        [DataMember]
        public string NrMotonetZast { get; set; } = "";
        [DataMember]
        public string PrefiksZast { get; set; } = "";
        [DataMember]
        public string IndeksZast { get; set; } = "";
        [DataMember]
        public string NazwaZast { get; set; } = "";

        [DataMember]
        public string NrMotonet { get; set; } = "";
        [DataMember]
        public decimal Stan { get; set; } = 0.0m;
        [DataMember]
        public decimal CenaDetaliczna { get; set; } = 0.0m;
        [DataMember]
        public decimal CenaKontrahent { get; set; } = 0.0m;
        [DataMember]
        public decimal StawkaVat { get; set; } = 0.0m;




        [DataMember]
        public decimal IloscZamowiona { get; set; } = 0.0m;
        [DataMember]
        public decimal IloscZamowionaMP { get; set; } = 0.0m;
        [DataMember]
        public decimal IloscSprzedazna { get; set; } = 0.0m;

    }


    [DataContract(Namespace = "http://selrotro.pl/")]
    public class StanCenaZamowienieOdpowiedz : BladAutoryzacja
    {
        [DataMember]
        public StanCenaZamowienie[] ListaStanCenaZam { get; set; }

        /// <summary>
        /// Blokada starts empty, while ListaStanCenaZam beside it starts null.
        /// </summary>
        [DataMember]
        public string Blokada { get; set; } = "";
    }

}

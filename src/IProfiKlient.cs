/*
 * Declares the WCF service contract in the same namespace as the data contracts. Its operations
 * take string identifiers, plus a list of numbers or a document id, and return the response
 * contracts. Three operations share the StanCenaZamowienieOdpowiedz reply shape.
 */
using System.Collections.Generic;
using System.ServiceModel;

namespace ProfiBiznesWCF
{
    [ServiceContract(Namespace = "http://selrotro.pl/")]
    public interface IProfiKlient
    {
        [OperationContract]
        ProfiBiznesWCF.Contracts.StanCenaZamowienieOdpowiedz ZwrocStanCenyPB(string fiks, string nr_kontrahenta_motonet, List<string> lista_nr_motonet);

        [OperationContract]
        string Test(string _tekst);

        [OperationContract]
        ProfiBiznesWCF.Contracts.StanCenaZamowienieOdpowiedz ZamowTowaryPB(string fiks, string nr_kontrahenta_motonet, List<string> lista_nr_motonet);

        [OperationContract]
        ProfiBiznesWCF.Contracts.StanCenaZamowienieOdpowiedz PotwierdzZamowieniePB(string fiks, string motonet, string guid);

        [OperationContract]
        ProfiBiznesWCF.Contracts.NiepobraneFakturyOdpowiedz ZwrocNiepobraneFakturyPB(string fiks, string motonet, string pin);

        [OperationContract]
        ProfiBiznesWCF.Contracts.PozycjeFakturyOdpowiedz ZwrocPozycjeFakturyPB(string fiks, string motonet, string pin, int dokument_id);

        /// <summary>
        /// Though it returns void, it is not marked IsOneWay, so callers still wait for the reply
        /// message and receive any fault.
        /// </summary>
        [OperationContract]
        void PotwierdzenieOdbioruFakturyPB(string fiks, string motonet, string pin, string numer);


        [OperationContract]
        ProfiBiznesWCF.Contracts.ArtykulDane ZwrocDaneArtykuluPB(string fiks, string motonet, string pin, string numerMotonet);
    }
}

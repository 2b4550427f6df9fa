/*
 * Base reply contract: Blad holds error text, and Autoryzacja stays true unless
 * SprawdzAutoryzacjeKontrahenta fails and clears it.
 */
using System.Runtime.Serialization;
using System.ServiceModel;

namespace ProfiBiznesWCF.Contracts
{
    [DataContract(Namespace = "http://service.example/")]
    public class BladAutoryzacja
    {

        [DataMember]
        public string Blad { get; set; } = "";

        [DataMember]
        public bool Autoryzacja { get; set; } = true;
    }
}

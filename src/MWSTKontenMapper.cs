/*
 * Serializable holder tying an MWSTCode and an MWSTSatz to an Erlöskonto, all stored as plain
 * strings without checks; Dispose is empty and frees no resources.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace AbacusSchnittstelle
{
    [Serializable()]
    public class MWSTKontenMapper : IDisposable
    {
        private string _MWSTCode;
        private string _MWSTSatz;
        private string _Erlöskonto;

        public string Erlöskonto { get => _Erlöskonto; set => _Erlöskonto = value; }
        public string MWSTSatz { get => _MWSTSatz; set => _MWSTSatz = value; }
        public string MWSTCode { get => _MWSTCode; set => _MWSTCode = value; }

        public void Dispose()
        {
        }
    }
}

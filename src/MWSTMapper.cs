
/*
 * Serializable pair of MWSTSatz and Erloeskonto strings, with no code field, stored without
 * checks; Dispose is empty and frees no resources.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace AbacusSchnittstelle
{
    [Serializable()]
    public class MWSTMapper : IDisposable
    {
        private string erloeskonto;
        private string mWSTSatz;

        public string MWSTSatz { get => mWSTSatz; set => mWSTSatz = value; }
        public string Erloeskonto { get => erloeskonto; set => erloeskonto = value; }

        public void Dispose()
        {
        }
    }
}

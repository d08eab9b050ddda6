/*
 * Serializable holder for two account number strings, KontonummerFiBu and KontonummerBank, stored
 * without checks; Dispose releases nothing, so a using block only limits its scope.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;

namespace AbacusSchnittstelle
{
    [Serializable()]
    public class CKontonummernOposListe  : IDisposable
    {
        private string _KontonummerFiBu;
        private string _KontonummerBank;

        public string KontonummerFiBu { get => _KontonummerFiBu; set => _KontonummerFiBu = value; }
        public string KontonummerBank { get => _KontonummerBank; set => _KontonummerBank = value; }

        public void Dispose()
        {
        }
    }
}

// Stand-in for the sign-in of the larger program (a sign-in service, not rebuilt here): the
// signed-in user is the operating system's user.
using System;

namespace Datenbank.Login
{
    public class frm_login
    {
        private static frm_login _instance;

        public static frm_login Instance()
        {
            return _instance ?? (_instance = new frm_login());
        }

        public string User { get; } = Environment.UserName;
    }
}

/*
 * Declares four void delegate types: two take one string and two take no arguments.
 */
using System.Windows.Forms;
using RENLALIO.Zenrilio;

namespace MisaLix
{
    public delegate void ChangeGuiderEvent(string newguider);
    public delegate void PPST4Config();
    public delegate void DebugEvent(string txt);
    public delegate void SetDelegateCallback();

}

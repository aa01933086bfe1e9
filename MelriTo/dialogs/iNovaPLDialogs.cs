/*
 * Declares four delegate types taking only the sender; iNovaPL uses iNovaConfigEvent for dialog
 * gain changes.
 */
using System;

namespace MelriTo.dialogs
{
   public delegate void ArtemisHSCWarmUpEvent(Object sender);
   public delegate void ArtemisHSCSetPointEvent(Object sender);
   public delegate void ArtemisHSCBinnEvent(Object sender);
   public delegate void iNovaConfigEvent(Object sender);
}

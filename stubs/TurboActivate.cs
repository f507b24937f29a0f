// Stand-in for the licensing vendor's TurboActivate class and its exceptions, which no registry
// serves. It is compiled into STYM_TA.dll beside the enums. There is no licence server behind it,
// so it always refuses: the copy is never activated, no trial days are granted, no product key is
// valid, activation fails as if the servers could not be reached and deactivation fails because
// nothing is activated.
using System;

namespace wyDay.TurboActivate
{
    public class TurboActivate
    {
        public TurboActivate(string versionGuid, string path)
        {
        }

        public bool IsActivated()
        {
            return false;
        }

        /// <summary>
        /// Grants no trial: TrialDaysRemaining stays 0 afterwards.
        /// </summary>
        public void UseTrial(TA_Flags flags, string extraData)
        {
        }

        public uint TrialDaysRemaining(TA_Flags flags)
        {
            return 0;
        }

        public bool CheckAndSavePKey(string key, TA_Flags flags)
        {
            return false;
        }

        public void Activate(string extraData = null)
        {
            throw new InternetException();
        }

        public void Deactivate(bool eraseKey)
        {
            throw new NotActivatedException();
        }
    }

    // Each exception is caught beside the others in one try, so none derives from another.

    public class InternetException : Exception
    {
        public InternetException() : base("The activation servers could not be reached.") { }
    }

    public class PkeyMaxUsedException : Exception
    {
        public PkeyMaxUsedException() : base("The product key has been used the maximum number of times.") { }
    }

    public class DateTimeException : Exception
    {
        /// <summary>
        /// trialDate is true when the failed date check was the trial's, false when it was the
        /// activation's.
        /// </summary>
        public DateTimeException(bool trialDate) : base(trialDate ? "The trial date check failed." : "The activation date check failed.") { }
    }

    public class VirtualMachineException : Exception
    {
        public VirtualMachineException() : base("The product cannot be activated in a virtual machine.") { }
    }

    public class InvalidProductKeyException : Exception
    {
        public InvalidProductKeyException() : base("The product key is not valid.") { }
    }

    public class NotActivatedException : Exception
    {
        public NotActivatedException() : base("The product is not activated.") { }
    }

    public class ProductDetailsException : Exception
    {
        public ProductDetailsException() : base("The product details could not be read.") { }
    }

    public class COMException : Exception
    {
        public COMException() : base("The licensing component failed.") { }
    }
}

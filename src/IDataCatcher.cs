/*
 * Declares a paired Start and Stop contract with no arguments or results.
 */
using static PrideTro.ProgramImage.Models.ProgramModel;

namespace PrideTro
{
    interface IDataCatcher
    {
        void Start();
        void Stop();
    }
}

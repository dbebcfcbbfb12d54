/*
 * Lists the three edit modes Add, Modify and Delete, valued 0 to 2.
 */
namespace PrideTro.MachineRegistration
{
    enum RegisterMode { Add, Modify, Delete }
}

/*
 * Declares one register-or-authenticate entry point and a check named for an SDK level above 29.
 */
namespace PrideTro
{
    public interface ITouchIdAuthService
    {
        void RegisterOrAuthenticate();
        bool CheckSDKGreater29();
    }
}

/*
 * Declares biometric checks: the authentication type name, async touch authentication, and whether
 * fingerprint is enabled.
 */
using Microsoft.Maui.Essentials;

namespace PrideTro;
public interface IBiometricAuthService
{
    string GetAuthenticationType();

    Task<bool> AuthenticateUserIDWithTouchID();

    bool FingerprintEnabled();
}

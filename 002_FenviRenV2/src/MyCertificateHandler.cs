/*
 * Two certificate handlers for UnityWebRequest: the first accepts a server certificate when
 * X509Chain can build a chain for it, and the second accepts it only when its public key matches
 * one stored hex string.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.Networking;

public class MyCertificateHandler : CertificateHandler
{
    protected override bool ValidateCertificate(byte[] certificateData)
    {
        X509Certificate2 certificate = new X509Certificate2(certificateData);
        X509Chain chain = new X509Chain();
        // Revocation lists are not consulted, but the chain must still build, so a certificate
        // with an untrusted root or an expired date is rejected.
        chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
        return chain.Build(certificate);
    }

}

/// <summary>
/// Inherits the system certificate handler.
/// </summary>
public class AcceptAllCertificatesSignedWithASpecificPublicKey : CertificateHandler
{
    //服务器的公钥
    private static string PUB_KEY = "3082010A0282010100A2881FDEC105FCFD824474E75F23DC6C00584685F6F992A4C0A16EA80638091FBD00405B3A2CC8A886F3FA5062677FD6348918AAA2692B1B4AFC84646C77A89E28760D4B47FF243CB52E42F4A6805879925032A4A542AA998B6F84F039CB159C3B899E4AB9C5F8F2D8E158A3914B7B21504960DCCEC27A88AFC338672CC6A397234168B60AB32D9C01FD724F550EDCDA8A3515BD13897C20DFB28115B3F81FF6CA45590F13BF7046DD4FECF91E97BC7D259A34ED71500111BB6837D1A274E9AA3B8952769F229AA707658AE390B29A5E2B2B72992D9C247375F8E80B0CA19C29FF677D743B3F06B55A4A20DB32AD51C3A91A07EE6743EAF88F97B4811BE66F690203010001";

    protected override bool ValidateCertificate(byte[] certificateData)
    {
        // GetPublicKeyString gives the key bytes as hex, and Equals is an exact ordinal match, so
        // PUB_KEY must match character for character, including case.
        string pubKey = new X509Certificate2(certificateData).GetPublicKeyString();
        Debug.Log("ValidateCertificate:" + pubKey.Equals(PUB_KEY));
        return pubKey.Equals(PUB_KEY);
    }
}

/*
 * Wraps an existing stream in an SslStream and runs the TLS handshake as either client or server.
 * On success it replaces the caller's stream with the SslStream. SSLConnect stores the remote host
 * and certificate in fields before the handshake starts, because the validation and
 * certificate-selection callbacks read those fields during it. Failures are not thrown: SSLConnect
 * collects them as text and returns it, and it returns an empty string on success. The static
 * helpers turn a protocol name into an SslProtocols value and an SslProtocols value into a display
 * name.
 */
using System;
using System.IO;
using System.Net.Security;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace jp.dip.cynomex.Common {

	/// <summary>
	///
	/// SSLをハンドリングするモジュール
	///
	/// </summary>
	public class SSLConnection {
		/// <summary>
		/// Collects error text from SSLConnect and ValidateServerCertificate; it is reset to empty
		/// at the start of each SSLConnect and is that method's return value.
		/// </summary>
		string StrErrorConnected;
		/// <summary>
		/// Host from the latest SSLConnect; ValidateServerCertificate reads it to decide whether a
		/// certificate name mismatch counts as an error.
		/// </summary>
		string RemoteHostStr;
		/// <summary>
		/// Certificate from the latest SSLConnect: the server's own certificate in server mode, or
		/// the one SelectClientCertificate hands back in client mode.
		/// </summary>
		X509Certificate myX509Certificate;

		public SSLConnection() {
			init();
		}
		public void init() {
			StrErrorConnected = "";
			RemoteHostStr = null;
			myX509Certificate = null;
		}

		/// <summary>
		///
		/// SSL接続
		///
		/// </summary>
		public string SSLConnect(ref Stream iStream,X509Certificate imyX509Certificate, bool IsServer, bool IsNeedClientCert, string iRemoteHostStr, bool IsCheckCertificateRevocation,SslProtocols Protocol,ref string VerbodeMsg, ref string VerbodeSSLMsg) {
			System.Net.Security.SslStream mySslStream = null;
			// These fields must be set before the SslStream is built, since the callbacks read
			// them while AuthenticateAsClient runs.
			RemoteHostStr = iRemoteHostStr;
			myX509Certificate = imyX509Certificate;
			StrErrorConnected = "";

			try {
				if(!IsServer) {
					if(myX509Certificate == null) {
						// With no client certificate, no selection callback is passed, so the
						// client offers none.
						mySslStream = new System.Net.Security.SslStream(iStream, false, new  RemoteCertificateValidationCallback(ValidateServerCertificate),null);
					} else {
						mySslStream = new System.Net.Security.SslStream(iStream, false, new  RemoteCertificateValidationCallback(ValidateServerCertificate),new LocalCertificateSelectionCallback(SelectClientCertificate));
					}
					X509CertificateCollection myX509CertificateCollection = null;
					// An empty or null host disables the name-mismatch check in
					// ValidateServerCertificate; the handshake itself is given "" for null.
					string TargetHost = RemoteHostStr ?? "";
					if(myX509Certificate != null) {
						// クライアント証明書が提示された
						myX509CertificateCollection = new X509CertificateCollection();
						myX509CertificateCollection.Add(myX509Certificate);
					}
					// Throws if ValidateServerCertificate returns false or negotiation fails; the
					// catch below turns that into returned text instead.
					mySslStream.AuthenticateAsClient(TargetHost,myX509CertificateCollection,Protocol,IsCheckCertificateRevocation);
				} else {
					// No validation callback is passed here, so a requested client certificate is
					// judged only by the framework's default check.
					mySslStream = new System.Net.Security.SslStream(iStream, false);
					// IsNeedClientCertがfalseならallowCertificate==trueでもIsNeedClientCert == falseしか見ていないのでクライアント認証は行われない
					mySslStream.AuthenticateAsServer(myX509Certificate,IsNeedClientCert,Protocol,IsCheckCertificateRevocation);
				}

				// Passing null skips the report; any non-null string, even an empty one, gets the
				// handshake and certificate details appended.
				if(VerbodeSSLMsg != null) {
					string Bar = "===================================================\n";
					VerbodeSSLMsg += Bar;
					VerbodeSSLMsg += "Protocol=" + GetSSLProtocolName(mySslStream.SslProtocol) + "\n";
					VerbodeSSLMsg +="Cipher="+ mySslStream.CipherAlgorithm.ToString() +" Strength=" + mySslStream.CipherStrength.ToString() +"\n";
					VerbodeSSLMsg +="Hash="+ mySslStream.HashAlgorithm.ToString() +" Strength=" + mySslStream.HashStrength.ToString() +"\n";
					VerbodeSSLMsg +="KeyExchange="+ mySslStream.KeyExchangeAlgorithm.ToString() + " Strength=" + mySslStream.KeyExchangeStrength.ToString() +"\n";
					VerbodeSSLMsg +="IsSigned="+ mySslStream.IsSigned.ToString() +" IsEncrypted=" + mySslStream.IsEncrypted.ToString() +" IsMutuallyAuthenticated=" + mySslStream.IsMutuallyAuthenticated.ToString() +" IsAuthenticate=" + mySslStream.IsAuthenticated.ToString() +"\n";

					// This is null when the peer sent no certificate, for example when a server
					// did not ask the client for one.
					X509Certificate myRemoteCertificate = mySslStream.RemoteCertificate;
					if(myRemoteCertificate!=null) {
						VerbodeSSLMsg +="Remote Certificate is\n";
						VerbodeSSLMsg +=" Issuer="+ myRemoteCertificate.Issuer +"\n";
						VerbodeSSLMsg +=" Subject="+ myRemoteCertificate.Subject +"\n";
						VerbodeSSLMsg +=" Serial="+ myRemoteCertificate.GetSerialNumberString()+"\n";
						VerbodeSSLMsg +=" "+ myRemoteCertificate.GetEffectiveDateString() + " - " + myRemoteCertificate.GetExpirationDateString() +"\n";
						VerbodeSSLMsg +=" Cert Hash="+ myRemoteCertificate.GetCertHashString() +"\n";
						VerbodeSSLMsg +=" Key AlgorithmOid="+ myRemoteCertificate.GetKeyAlgorithm() +"\n";
						// An exception here only drops the friendly-name line, and the report
						// carries on.
						try {
							Oid myOid = new Oid(myRemoteCertificate.GetKeyAlgorithm());
							VerbodeSSLMsg += " Key Algorithm="+ myOid.FriendlyName +"\n";
						}catch {
						}
						VerbodeSSLMsg += " Key Algorithm Parameter="+ myRemoteCertificate.GetKeyAlgorithmParametersString() +"\n";
						// If the conversion throws, this stays null and the Format line falls back
						// to GetFormat; any lines already appended before the exception remain.
						X509Certificate2 myRemoteCertificate2 = null;
						try {
							myRemoteCertificate2 = new X509Certificate2(myRemoteCertificate);
							VerbodeSSLMsg +=" IssuerName="+ myRemoteCertificate2.IssuerName +"\n";
							VerbodeSSLMsg +=" FriendlyName="+ myRemoteCertificate2.FriendlyName +"\n";
							VerbodeSSLMsg +=" Cert Thumbprint="+ myRemoteCertificate2.Thumbprint +"\n";
							VerbodeSSLMsg +=" SignatureAlgorithmOid="+ myRemoteCertificate2.SignatureAlgorithm.Value +"\n";
							VerbodeSSLMsg +=" SignatureAlgorithm="+ myRemoteCertificate2.SignatureAlgorithm.FriendlyName +"\n";
							VerbodeSSLMsg +=" ContentType="+ X509Certificate2.GetCertContentType(myRemoteCertificate2.RawData) +"\n";
							VerbodeSSLMsg +=" SimpleName="+ myRemoteCertificate2.GetNameInfo(X509NameType.SimpleName, true) +"\n";
							if(myRemoteCertificate2.HasPrivateKey) {
								VerbodeSSLMsg +=" Include PrivateKey\n";
							} else {
								VerbodeSSLMsg +=" No Include PrivateKey\n";
							}
						}catch {
						}
						if(myRemoteCertificate2 == null) {
							VerbodeSSLMsg +=" Format="+ myRemoteCertificate.GetFormat() +"\n";
						} else {
							VerbodeSSLMsg +=" Format=X509 ver."+ myRemoteCertificate2.Version.ToString() +"\n";
						}
						// Turning '=' into '-' gives a lighter separator ahead of the long
						// public-key and raw-data dumps.
						VerbodeSSLMsg +=Bar.Replace('=','-');
						VerbodeSSLMsg +=" PublicKey="+ myRemoteCertificate.GetPublicKeyString() +"\n";
						VerbodeSSLMsg +=Bar.Replace('=','-');
						VerbodeSSLMsg +=" Raw="+ myRemoteCertificate.GetRawCertDataString() +"\n";
					}
					VerbodeSSLMsg += Bar;
				}
				// This line is reached only after a successful handshake, so the caller's stream
				// is replaced only on success.
				iStream = mySslStream;
			} catch(Exception e) {
				string StrCatchException = e.ToString();
				// Appends instead of overwriting, so the reason recorded by
				// ValidateServerCertificate comes first. For example, a bad chain gives
				// "Certificate error: RemoteCertificateChainErrors", then the ManagedError block.
				StrErrorConnected += "\nManagedError(IsServer="+ IsServer +")---------------------------\n" + StrCatchException;
				if(mySslStream != null) {
					// The SslStream was built with leaveInnerStreamOpen false, so closing it here
					// also closes the caller's original stream.
					mySslStream.Close();
					mySslStream = null;
				}
			}
			return StrErrorConnected;
		}

		/// <summary>
		/// サーバ証明書の検証
		/// </summary>
		/// <returns></returns>
		public  bool ValidateServerCertificate(object sender,X509Certificate certificate,X509Chain chain,SslPolicyErrors sslPolicyErrors) {
			bool isTemp= false;
			try {
				if(CommonFunction.IsStringNull(RemoteHostStr)) {
					// サーバ名のチェックなし (証明書の名前が違ってもOK)
					sslPolicyErrors &= ~SslPolicyErrors.RemoteCertificateNameMismatch;
				}
				// Only a fully clean result passes: with an unset host,
				// RemoteCertificateChainErrors still fails, because only the name-mismatch flag is
				// cleared.
				if(sslPolicyErrors==SslPolicyErrors.None) {
					// エラーなし
					isTemp = true;
				} else {
					// 不正な証明書
					isTemp = false;
					StrErrorConnected = "Certificate error: " + sslPolicyErrors +"\r\n";
					// The certificate can be null when none was presented, so reading Subject is
					// guarded.
					try{
						StrErrorConnected += "Remote Certificate Subject: " + certificate.Subject;
					}catch {
					}
				}
			}catch {
			}
			// Any unexpected exception leaves isTemp false, so the certificate is rejected.
			return isTemp;
		}

		/// <summary>
		///
		/// クライアント証明書の選択(設定上は1個しか選択できない)
		///
		/// </summary>
		/// <returns></returns>
		public X509Certificate SelectClientCertificate(object sender,string targetHost, X509CertificateCollection localCertificates,X509Certificate remoteCertificate,string[] acceptableIssuers ) {
			// Ignores the candidate certificates and the server's acceptable issuers, and always
			// returns the stored certificate, which may be null.
			return myX509Certificate;
		}

		#region STATIC　メソッド

		/// <summary>
		///
		/// SslProtocolsを解決する。不正な場合はSslProtocols.Defaultを返す。
		///
		/// </summary>
		/// <returns></returns>
		public static SslProtocols GetSslProtocols(string iStr) {
			// The first letter is upper-cased and the rest lower-cased to match member names, for
			// example "TLS12" becomes "Tls12". Unset or one-character input, or a name the enum
			// lacks such as "tls1.2", yields Default.
			SslProtocols ret = SslProtocols.Default;
			if(!CommonFunction.IsStringNull(iStr)) {
				// This length check also keeps Substring(1) from running on a one-character
				// string.
				if(1 < iStr.Length) {
					string StrOpt = iStr.Substring(0,1).ToUpper() + iStr.Substring(1).ToLower();
					Type T = typeof(SslProtocols);
					if(Enum.IsDefined(T, StrOpt)) {
						ret = (SslProtocols)Enum.Parse(T,StrOpt);
					}
				}
			}
			return ret;
		}

		public static string GetSSLProtocolName(SslProtocols iSslProtocols) {
			// Values that match no case, such as combined flags, come back as lower-cased enum
			// text, for example "tls11, tls12".
			string StrRet = iSslProtocols.ToString().ToLower();
			switch(StrRet) {
				case "ssl2":
					StrRet = "SSLv2";
					break;
				case "ssl3":
					StrRet = "SSLv3";
					break;
				case "tls":
					StrRet = "TLSv1.0";
					break;
				case "tls11":
					StrRet = "TLSv1.1";
					break;
				case "tls12":
					StrRet = "TLSv1.2";
					break;
				case "tls13":
					StrRet = "TLSv1.3";
					break;
				case "tls20":
					StrRet = "TLSv2.0";
					break;
                    default:
                        break;
			}
			return StrRet;
		}

		#endregion
	}
}

/*
 * Sends JSON request packets to the url from getUrl and turns the replies into S2C objects.
 * process picks one of three transports: a blocking HttpWebRequest, an asynchronous
 * HttpWebRequest, or a Unity WWW coroutine run on the given MonoBehaviour. m_isHttps starts false,
 * so by default the WWW path is used. Every path ends in recvSuccess, which decrypts if needed and
 * parses through the protocol parser, or in recvError, which hands the callback an S2C with error
 * -1.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System.Net;
using System.IO;


namespace RankingServer
{
	public class RankingServer : Server
	{
		protected bool m_isHttps;
		private RankingProtocolParser m_protocolParser = new RankingProtocolParser();

		protected bool m_isHttpsAsync = true;

		private class PacketData
		{
			public string data;
		}

		//-------------------------------------------------------------------------------
		// RankingServer
        public RankingServer()
		{
		}

		/// <summary>
		/// Registers, for one protocol number, the response type that recvSuccess parses that
		/// protocol's replies into.
		/// </summary>
		protected void addProtocolParser<T>(int protocol)
		{
			m_protocolParser.addParser<T>(protocol);
		}


		/// <summary>
		/// ContentLength is set from the encoded body, so exactly these bytes must be written to
		/// the request stream.
		/// </summary>
		private System.Net.HttpWebRequest createRequest(byte[] bytes)
		{
			System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)WebRequest.Create(this.getUrl());
			request.Method = "POST";
			request.ContentType = "application/json";
			request.ContentLength = bytes.Length;
			return request;
		}


		private class RequestState
		{
			public int protocolType;
			public System.Action<S2C> callback;
		}

		//*******************************************************************************
		// Server
        public override void process(int protocolType, string packet, MonoBehaviour monoBehaviour, System.Action<S2C> callback)
		{
            if (m_isHttps)
                if (m_isHttpsAsync)
                    asyncProcessHttps(protocolType, packet, callback);
                else
                    syncProcessHttps(protocolType, packet, callback);
            else
                processHttp(protocolType, packet, monoBehaviour, callback);
		}


        /// <summary>
        /// Blocks the calling thread until the whole response is read; when called from
        /// RankingServerManager.Update, that is the Unity main thread.
        /// </summary>
        private void syncProcessHttps(int protocolType, string packet, System.Action<S2C> callback)
		{
            // Assigns a process-wide validation callback that accepts a certificate only when
            // there are no SSL policy errors; it affects every ServicePointManager connection in
            // the app.
            ServicePointManager.ServerCertificateValidationCallback = delegate (object s, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

			try
			{
				string packetData = makePacketData(packet);
				byte[] requestBytes = Encoding.UTF8.GetBytes(packetData);

				System.Net.HttpWebRequest request = createRequest(requestBytes);
				System.IO.Stream stream = request.GetRequestStream();
				stream.Write(requestBytes, 0, requestBytes.Length);
				stream.Close();
				stream.Dispose();

				using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
				{
					if (response.StatusCode == System.Net.HttpStatusCode.OK)
					{
						System.IO.Stream resStream = response.GetResponseStream();

						using (System.IO.StreamReader reader = new System.IO.StreamReader(resStream))
						{
							string str = reader.ReadToEnd();
							this.recvSuccess(protocolType, str, callback);
						}
					}
					else
						this.recvError(response.StatusCode, callback);
				}
			}
			catch (System.Exception e)
			{
				// Any failure ends up here, including an exception thrown from recvSuccess or from
				// the callback itself, so a throwing callback is called again with error -1.
				this.recvError(e.ToString(), callback);
			}
		}


        /// <summary>
        /// Returns as soon as the request is started. The body write and the response are handled
        /// in completion delegates that may run on a thread-pool thread, so the callback may be
        /// invoked off the Unity main thread.
        /// </summary>
        private void asyncProcessHttps(int protocolType, string packet, System.Action<S2C> callback)
		{
            ServicePointManager.ServerCertificateValidationCallback = delegate (object s, System.Security.Cryptography.X509Certificates.X509Certificate cert, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors) { return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None; };

			try
			{
				string packetData = makePacketData(packet);
				byte[] requestBytes = Encoding.UTF8.GetBytes(packetData);
				System.Net.HttpWebRequest request = createRequest(requestBytes);

				RequestState state = new RequestState();
				state.protocolType = protocolType;
				state.callback = callback;


				request.BeginGetRequestStream(delegate(System.IAsyncResult iar)
				{
					RequestState requestState = (RequestState)iar.AsyncState;
					try
					{
						using (System.IO.Stream streamReq = request.EndGetRequestStream(iar))
						{
							if (requestBytes != null)
								streamReq.Write(requestBytes, 0, requestBytes.Length);

							streamReq.Close();

							// Nested inside the request-stream completion, so the response is
							// requested only after the body has been written and the stream
							// closed.
							request.BeginGetResponse(delegate(System.IAsyncResult iarres)
							{
								RequestState requestStateRes = (RequestState)iarres.AsyncState;

								try
								{
									using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.EndGetResponse(iarres))
									{
										if (response.StatusCode == System.Net.HttpStatusCode.OK)
										{
											using (System.IO.StreamReader reader = new System.IO.StreamReader(response.GetResponseStream()))
											{
												string str = reader.ReadToEnd();
												this.recvSuccess(requestStateRes.protocolType, str, requestStateRes.callback);
											}
										}
										else
											this.recvError(response.StatusCode, requestStateRes.callback);
										response.Close();
									}
								}
								catch (System.Exception e)
								{
									this.recvError(e.ToString(), requestStateRes.callback);
								}
							}, requestState);
						}
					}
					catch (System.Exception e)
					{
						this.recvError(e.ToString(), requestState.callback);
					}
					return;
				}, state);
			}
			catch (System.Net.WebException e)
			{
				this.recvError(e.ToString(), callback);
			}
			catch (System.Exception e)
			{
				this.recvError(e.ToString(), callback);
			}
		}


        private void processHttp(int protocolType, string packet, MonoBehaviour monoBehaviour, System.Action<S2C> callback)
		{
			Dictionary<string, string> header = new Dictionary<string, string>();
			header.Add("Content-Type", "application/json");

			//***************************************
			//make sendbuffer
			string packetData = makePacketData(packet);
			WWW www = null;
			byte[] data = Encoding.UTF8.GetBytes(packetData);
			www = new WWW(this.getUrl(), data, header);

            // The coroutine is owned by monoBehaviour, so the reply is handled only while that
            // behaviour's GameObject stays active and is not destroyed.
            monoBehaviour.StartCoroutine(coWaitForHttp(www, protocolType, callback));
		}



        private IEnumerator coWaitForHttp(WWW www, int protocolType, System.Action<S2C> callback)
		{
			yield return www;
			// An empty error means the transfer succeeded; a throw from parsing or from the
			// callback is reported through recvError.
			if (string.IsNullOrEmpty(www.error))
			{
				try
				{
					this.recvSuccess(protocolType, www.text, callback);
				}
				catch (System.Exception e)
				{
					this.recvError(e.ToString(), callback);
				}
			}
			else
				this.recvError(www.error, callback);
		}


        protected virtual void recvSuccess(int protocol, string text, System.Action<S2C> callback)
		{
            // Reply text is decrypted before the empty check, so an empty decryption result also
            // counts as an error.
            if (this.m_isCrypt)
            {
                text = this.decrypt(text);
            }
			CDebug.logFormat("recv success : text {0}", text);
            if (text.Length == 0)
            {
                recvError("text is empty", callback);
                return;
            }

			S2C s2c = m_protocolParser.fromJson(protocol, text);

            if (null != callback)
                callback(s2c);
		}


        protected virtual void recvError(System.Net.HttpStatusCode statusCode, System.Action<S2C> callback)
		{
			recvError("statusCode " + statusCode.ToString(), callback);
		}

        /// <summary>
        /// The error text is only logged; the callback receives a new S2C with error set to -1.
        /// </summary>
        protected virtual void recvError(string error, System.Action<S2C> callback)
		{
			Debug.LogErrorFormat("post error : {0}", error);
            if (callback != null)
			{
				S2C s2c = new S2C();
				s2c.error = -1;
				callback(s2c);
			}
		}

		/// <summary>
		/// The base returns null, so a subclass must supply the address; otherwise the
		/// HttpWebRequest paths fail at WebRequest.Create and report through recvError.
		/// </summary>
		protected virtual string getUrl()
		{
			return null;
		}


		private string makePacketData(string packet)
		{
			// With encryption on, the body becomes a JSON object whose data field holds the
			// encrypted packet, like {"data":"..."}; otherwise the packet is sent unchanged.
			if (this.m_isCrypt)
			{
				packet = this.encrypt(packet);
				PacketData packetData = new PacketData();
				packetData.data = packet;
				string str = JsonUtility.ToJson(packetData);
				return str;
			}
			else
				return packet;
		}

	}
}

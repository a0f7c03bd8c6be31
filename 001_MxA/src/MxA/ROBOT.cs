using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace MxA
{
	public class ROBOT
	{
		public ushort IpSendPort = 0;
		public IPAddress IpSendAddr;
		public ushort IpRecvPort = 0;
		private const int PD_BUFLEN = 256;
		public short AXISGROUPIDX = 1;
		private KRC_INITIALIZE _init = new KRC_INITIALIZE();
		private byte[] _inputBuffer = new byte[PD_BUFLEN];
		private KRC_READAXISGROUP _rag = new KRC_READAXISGROUP();
		private byte[] _outputBuffer = new byte[PD_BUFLEN];
		private KRC_WRITEAXISGROUP _wag = new KRC_WRITEAXISGROUP();

		public UdpClient _rcvSocket = null;
		public UdpClient _sndSocket = null;
		public IPEndPoint destination = null;
		public ROBOT()
		{
		}
		public async Task OnCycleRead(CancellationToken ct)
		{
			try
			{
				// The receive socket is bound on the first read, once IpRecvPort is set.
				if (_rcvSocket == null) _rcvSocket = new UdpClient((int)IpRecvPort);
				UdpReceiveResult result = await _rcvSocket.ReceiveAsync().WithCancellation(ct);
				byte[] buffer = result.Buffer;
				// Datagrams shorter than 256 bytes are ignored; longer ones are kept whole and
				// replace the input buffer reference.
				if (buffer != null && buffer.Length >= PD_BUFLEN)
				{
					_inputBuffer = buffer;
					AfterReadInputs();
				}
			}
			catch (System.OperationCanceledException err)
			{
				// The abandoned receive is still pending on this socket; disposing it ends that
				// receive before a new socket is bound.
				_rcvSocket.Dispose();
				_rcvSocket = new UdpClient((int)IpRecvPort);
				//close the socket and create a new one
			}
			catch (SocketException err)
			{
				//should never request
			}
			catch (System.ObjectDisposedException err)
			{
			}
		}
		private int AfterReadInputs()
		{
			// Index and buffer are set before both blocks run, so each cycle decodes the datagram
			// just received. The read block goes first: it sets READDONE, which the
			// initialisation order needs in the same cycle.
			_init.AXISGROUPIDX = AXISGROUPIDX;
			_rag.KRC4_INPUT = _inputBuffer;
			_rag.AXISGROUPIDX = AXISGROUPIDX;

			_rag.OnCycle();
			_init.OnCycle();

			return 0;
		}
		public async Task OnCycleWrite()
		{
			try
			{
				BeforWriteOutputs();    //copy output buffer
				// With no send socket the output block still runs each cycle, but nothing is sent.
				if (_sndSocket != null)
					await _sndSocket.SendAsync(_outputBuffer, _outputBuffer.Length, destination);
			}
			catch (SocketException err)
			{
			}
		}
		private int BeforWriteOutputs()
		{
			// Index and buffer are set before OnCycle, so the block runs with this cycle's values
			// and the same buffer that is sent afterwards.
			_wag.AXISGROUPIDX = AXISGROUPIDX;
			_wag.KRC4_OUTPUT = _outputBuffer;
			_wag.OnCycle();
			return 0;
		}
	}
}

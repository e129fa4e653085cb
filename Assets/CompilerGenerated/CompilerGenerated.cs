/// <summary>
/// OpFunction is the callable type of the op handlers, int (uint,uint,uint,uint,uint,uint,byte[],UnitySocket).
/// OpFunctionCallable puts one in UnitySocket's op table, whose recvopfun runs it through
/// Boo.Lang.ICallable.Call.
/// </summary>
namespace CompilerGenerated
{
	public delegate int OpFunction(uint safecode0, uint safecode1, uint op0, uint op1, uint packsize, uint datasize, byte[] recvbyte, UnitySocket unitysocket);
	
	public class OpFunctionCallable : Boo.Lang.ICallable
	{
		public OpFunction opfun;
		
		public OpFunctionCallable(OpFunction opfun)
		{
			this.opfun = opfun;
		}
		
		public object Call(object[] args)
		{
			return opfun((uint)args[0], (uint)args[1], (uint)args[2], (uint)args[3], (uint)args[4], (uint)args[5], (byte[])args[6], args[7] as UnitySocket);
		}
	}
}

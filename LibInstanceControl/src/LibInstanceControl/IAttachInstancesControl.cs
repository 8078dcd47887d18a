namespace LibInstanceControl
{
	/// <summary>
	/// 管理コンソールがControlを生成したのち、自身が所有するインターフェイスで
	/// 規定されたメソッドを通して、管理コンソールが所有するInstanceControlを
	/// プラグインに渡すのに使用するインターフェイス
	/// </summary>
	public interface IAttachInstancesControl
	{
		/// <summary>
		/// IAttachInstancesControlを実装したControlの生成直後に
		/// 自身の内部変数にInstancesControlのインスタンスをセットする
		/// (メソッドはinterface規定のため async-awaitはNG)
		/// InstanceControlからのRegisterControl()メソッドやWizardが起動されるので、
		/// この段階でInstanceControlの準備が整っている必要あり
		/// </summary>
		/// <param name="ic">管理コンソールが所有するinstanceControl</param>
		void AttachInstancesControl(InstancesControl ic);
	}
}

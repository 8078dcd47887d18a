namespace LibInstanceControl
{
	interface IInstanceService
	{

		/// <summary>
		/// 管理対象インスタンスの種類
		/// </summary>
		InstancesControl.INSTANCE_TYPE InstanceType { get; set; }

		/// <summary>
		/// 監視対象サーバのホスト名
		/// </summary>
		string MonitorComputerName { get; set; }
	}
}

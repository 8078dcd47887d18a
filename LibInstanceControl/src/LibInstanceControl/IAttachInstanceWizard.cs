namespace LibInstanceControl
{
	///	<summary>
	///	管理コンソールが起動するWizardクラスに実装すべきインターフェイス.
	///	このインターフェイスを実装する事により、管理コンソールの作ったWizardで
	///	データ作成が可能になります
	///	</summary>
	public interface IAttachInstanceWizard
	{
		///	<summary>
		///	RegisterControl()においてコントロールが生成されたのに引き続き、
		///	管理コンソールの処理により起動され、Wizardデータをセットを行う.
		///	</summary>
		///	<param name="iw">InstanceControl[IC].Function#RegisterControlに使用したプラグイン詳細情報を管理するコンテナクラス</param>
		void AttachInstanceWizard(InstanceWizard iw);

		///	<summary>
		///	IAttachInstanceWizard#AttachInstancesControlにより渡された
		///	InstanceWizard.InstanceContentを埋めるか
		///	保持するInstanceContent.InstanceInfoを更新
		///	新規作成時はtrue
		///	編集時、項目の引継ぎ時はfalse
		///	が設定される
		///	</summary>
		bool IsEditInit { get; set; }
	}
}

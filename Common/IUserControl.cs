/*
 * Contract for custom input controls: a bound value and field names, flags for returning and
 * copying data, an operation state, and a way to restore the default.
 */
using System;

namespace IXVIDEX.Win.Common
{
	/// <summary>
	/// 自定义输入控件的接口
	/// </summary>
	public interface IUserControl
	{
		object DataValue { get; set; }
		string FieldName { get; }
		string ReferenceFieldName { get; }
		bool ReturnData { get; }
		bool CopyData { get; }
		int OperationState { set; }
		void ResumeDefaultValue();
	}
}

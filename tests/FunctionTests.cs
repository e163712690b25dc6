using System;
using Xunit;

namespace RunningFix.Tests
{
	/// <summary>
	/// Runs the function tests that ship in the code. They are statistical and a correct build
	/// fails each now and then, so a test fails only when three tries in a row throw.
	/// </summary>
	public class FunctionTests
	{
		static void passesOneOfThree(Action test)
		{
			Exception last = null;
			for (int i = 0; i < 3; i++)
			{
				try
				{
					test();
					return;
				}
				catch (Exception e)
				{
					last = e;
				}
			}
			throw new Exception("Failed three times: " + last.Message, last);
		}

		[Fact]
		public void NormalRandomTestPasses()
		{
			passesOneOfThree(NormalRandom.Test);
		}

		[Fact]
		public void PositionTestPasses()
		{
			passesOneOfThree(Position.Test);
		}

		[Fact]
		public void LineOfPositionTestPasses()
		{
			passesOneOfThree(LineOfPosition.Test);
		}
	}
}

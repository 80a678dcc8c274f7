/*
 * Evaluates arithmetic text with +, -, *, /, ^, brackets, named variables and the functions max,
 * min, sin and cos, and returns a float. GetResult replaces each innermost bracket group or
 * function call with its computed value, then parses the shorter string again until no brackets
 * remain. getOperations then folds one binary operation at a time through getSubOpera: powers
 * first, then multiplication and division, then addition and subtraction. Variables set with
 * AddValue are looked up by getParmValue, and unknown names count as 0.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

namespace Common
{
    /// <summary>
    ///表达式解析类
    /// </summary>
    public class ExpressionParser
    {
	private Dictionary<string, float> values;
	/// <summary>
	/// Matches an innermost bracket group whose contents hold no further brackets, together with
	/// any word, such as a function name, directly before it.
	/// </summary>
	private string getUnit = "\\w*(?'Open'\\()[^\\(^\\)]+(?'-Open'\\))(?(Open)(?!))";
	/// <summary>
	/// The lookbehind needs operand characters before the operator, so the leading minus of a
	/// negative number is never taken as the operator.
	/// </summary>
	private string getOperater = "(?<=[\\-]*\\w+)[\\+\\-\\*\\/\\^](?=[\\-]*\\w+)";
	private string getFun = "[^\\(\\)]+(?=\\()";
	private string getPow = "[\\-]*[0-9,A-Z,a-z,\\.]+[\\^][\\-]*[0-9,A-Z,a-z,\\.]+";
	private string getMul = "[\\-]*[0-9,A-Z,a-z,\\.]+[\\*\\/][\\-]*[0-9,A-Z,a-z,\\.]+";
	private string getAdd = "[\\-]*[a-z,A-Z,0-9,\\.]+[\\+\\-][\\-]*[a-z,A-Z,0-9,\\.]+";
	/// <summary>
	/// The first alternative takes the left operand up to the operator and the second takes the
	/// right operand after it, each with an optional leading minus.
	/// </summary>
	private string getOparaParams = "[\\-]*[a-z,A-Z,0-9,\\.]+(?=[\\+\\-\\*\\/\\^])|(?<=[\\+\\-\\\\*\\/\\^])[\\-]*[a-z,A-Z,0-9,\\.]+";
	private string getIsNumber = "^\\-?[0-9]+(\\.[0-9]*)?$";
	private string removeSign = "(?<=\\().+(?=\\))";
	private string getIsFun = "^\\w+\\([^\\(\\)]+\\)$";
	/// <summary>
	/// Captures each comma-separated argument, or the single argument when the brackets hold no
	/// comma.
	/// </summary>
	private string getFunParms = @"[^\(\),]+(?=,)|(?<=,)[^\(\),]+|(?<=\()[^,]+(?=\))";
	/// <summary>
	/// 构造函数
	/// </summary>
	public ExpressionParser()
	{
	    values = new Dictionary<string, float>();
	}
	/// <summary>
	/// 添加变量
	/// </summary>
	public void AddValue(string key, float value)
	{
	    // Adding a key that already exists overwrites its value, so a variable can change between
	    // evaluations.
	    if (values.ContainsKey(key))
	    {
		values[key] = value;
	    }
	    else
	    {
		values.Add(key, value);
	    }
	}
	/// <summary>
	/// 获取结果
	/// </summary>
	public float GetResult(string expression)
	{
	    if (IsNumber(expression))
	    {
		return float.Parse(expression);
	    }
	    if (IsFun(expression))
	    {
		return GetFunResult(expression);
	    }
	    // Example: "2*(3+4)" matches "(3+4)", which is evaluated to 7 and replaced, leaving "2*7"
	    // for the next pass, which gives 14.
	    MatchCollection mcs = Regex.Matches(expression, getUnit);
	    if (mcs.Count > 0)
	    {
		for (int i = 0; i < mcs.Count; i++)
		{
		    string str = mcs[i].Value;
		    float value;
		    if (IsFun(str) == false)//不是函数
		    {

			// removeSign strips the outer brackets so that only the inner text is evaluated.
			MatchCollection msString = Regex.Matches(str, removeSign);
			string signString = str;
			if (msString.Count > 0)
			{
			    signString = msString[0].ToString();
			}
			value = GetResult(signString);
		    }
		    else
		    {
			value = GetResult(str);
		    }
		    // Replace swaps every occurrence of the same group text, and all of them have the same
		    // value.
		    expression = expression.Replace(str, value + string.Empty);

		}
		// Groups that enclosed the replaced ones are now innermost and are reduced on this next
		// pass.
		return GetResult(expression);
	    }
	    else
	    {
		return getOperations(expression);
	    }
	}


	/// <summary>
	/// 获取基本运算结果
	/// 因为公式是逐渐简化的，所有基本运算是本类核心
	/// </summary>
	private float getOperations(string expression)
	{
	    if (IsNumber(expression))
	    {
		return float.Parse(expression);
	    }
	    // Each level reduces only its leftmost match and then recurses, so "1+2*3" becomes "1+6"
	    // and then 7, and operators of equal precedence run left to right.
	    MatchCollection mcs = Regex.Matches(expression, getPow);
	    if (mcs.Count > 0)
	    {
		string temp = mcs[0].ToString();
		float value = getSubOpera(temp);
		expression = expression.Substring(0, mcs[0].Index) + value + expression.Substring(mcs[0].Index + mcs[0].Length);
		return getOperations(expression);
	    }

	    mcs = Regex.Matches(expression, getMul);
	    if (mcs.Count > 0)
	    {
		string temp = mcs[0].ToString();
		float value = getSubOpera(temp);
		expression = expression.Substring(0, mcs[0].Index) + value + expression.Substring(mcs[0].Index + mcs[0].Length);
		return getOperations(expression);
	    }

	    mcs = Regex.Matches(expression, getAdd);
	    if (mcs.Count > 0)
	    {
		string temp = mcs[0].ToString();
		float value = getSubOpera(temp);
		expression = expression.Substring(0, mcs[0].Index) + value + expression.Substring(mcs[0].Index + mcs[0].Length);
		return getOperations(expression);
	    }

	    // No operator is left, so the text is a single number or variable name.
	    return getParmValue(expression);
	}

	/// <summary>
	/// 获取子运算式结果
	/// 基本运算的基本单元，也是递归入口
	/// </summary>
	private float getSubOpera(string expression)
	{
	    if (IsNumber(expression))
	    {
		return float.Parse(expression);
	    }
	    string operater;
	    MatchCollection mcs = Regex.Matches(expression, getOperater);
	    if (mcs.Count > 0)
	    {
		operater = mcs[0].ToString();
	    }
	    else
	    {
		// Text without a recognizable operator evaluates to 0.
		return 0;
	    }

	    mcs = Regex.Matches(expression, getOparaParams);
	    float[] fltParams = new float[2];

	    if (mcs.Count > 1)
	    {
		fltParams[0] = getParmValue(mcs[0].Value);
		fltParams[1] = getParmValue(mcs[1].Value);
		float temp = 0;
		if (operater == "+")
		{
		    temp = fltParams[0] + fltParams[1];
		}
		else if (operater == "-")
		{
		    temp = fltParams[0] - fltParams[1];
		}
		else if (operater == "*")
		{
		    temp = fltParams[0] * fltParams[1];
		}
		else if (operater == "/")
		{
		    // Division by zero gives 0 instead of infinity.
		    if (fltParams[1] != 0)
		    {
			temp = fltParams[0] / fltParams[1];
		    }
		    else
		    {
			temp = 0;
		    }
		}
		else if (operater == "^")
		{
		    temp = (float)Math.Pow(fltParams[0], fltParams[1]);
		}

		return temp;


	    }
	    return 0;
	}
	/// <summary>
	/// 是否是数字
	/// </summary>
	private bool IsNumber(string expression)
	{
	    MatchCollection mcs = Regex.Matches(expression, getIsNumber);
	    if (mcs.Count > 0)
	    {
		return true;
	    }
	    return false;
	}
	/// <summary>
	/// 获取参数的值
	/// </summary>
	private float getParmValue(string expression)
	{
	    if (IsNumber(expression))
	    {
		return float.Parse(expression);
	    }
	    // Names not registered with AddValue fall through to 0.
	    if (values.ContainsKey(expression))
	    {
		return values[expression];
	    }
	    return 0;
	}
	/// <summary>
	/// 是否是一个函数
	/// </summary>
	private bool IsFun(string expression)
	{
	    MatchCollection mcs = Regex.Matches(expression, getIsFun);
	    if (mcs.Count > 0)//是一个函数
	    {
		return true;
	    }
	    return false;
	}
	/// <summary>
	/// 获取一个函数的结果
	/// </summary>
	private float GetFunResult(string expression)
	{
	    string funName = string.Empty;
	    MatchCollection mcs = Regex.Matches(expression, getFun);
	    if (mcs.Count > 0)
	    {
		funName = mcs[0].ToString();
		//获取参数
		List<float> parms = new List<float>();
		// Each argument is a full expression and is evaluated with GetResult before the function
		// is applied.
		mcs = Regex.Matches(expression, getFunParms);
		if (mcs.Count > 0)
		{
		    for (int i = 0; i < mcs.Count; i++)
		    {
			parms.Add(GetResult(mcs[i].Value));
		    }
		    return GetFunRealResult(funName, parms);
		}
		else
		{
		    return 0;
		}
	    }
	    else
	    {
		return 0;
	    }
	}

	private float GetFunRealResult(string funName, List<float> parms)
	{
	    float result = 0;
	    // Names are compared in lower case, so "MAX" also works; any other name gives 0.
	    switch (funName.ToLower())
	    {
		case "max":
		    result = GetMax(parms);
		    break;
		case "min":
		    result = GetMin(parms);
		    break;
		case "sin":
		    result = GetSin(parms);
		    break;
		case "cos":
		    result = GetCos(parms);
		    break;
	    }
    
	    return result;

	}

	private float GetMax(List<float> parms)
	{
	    // parms has at least one entry here, because GetFunResult only calls this with a non-empty
	    // match list.
	    float value = parms[0];
	    if (parms.Count > 1)
	    {
		for (int i = 0; i < parms.Count; i++)
		{
		    if (parms[i] > value)
		    {
			value = parms[i];
		    }
		}
	    }
	    return value;
	}

	private float GetMin(List<float> parms)
	{
	    float value = parms[0];
	    if (parms.Count > 1)
	    {
		for (int i = 0; i < parms.Count; i++)
		{
		    if (parms[i] < value)
		    {
			value = parms[i];
		    }
		}
	    }
	    return value;
	}

	private float GetSin(List<float> parms)
	{
	    // Math.Sin takes radians, and any extra arguments are ignored.
	    return (float)Math.Sin(parms[0]);
	}

	private float GetCos(List<float> parms)
	{
	    return (float)Math.Cos(parms[0]);
	}
    }
}

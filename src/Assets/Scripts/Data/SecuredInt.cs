using System;
using System.Text.Json.Serialization;

[Serializable]
public struct SecuredInt
{
	[JsonInclude]
	int value;
	[JsonInclude]
	int key;

	public SecuredInt(int number)
	{
		key = Random.Shared.Next();
		value = number ^ key;
	}

	public static implicit operator SecuredInt(int number)
	{
		return new SecuredInt(number);
	}

	public static implicit operator int(SecuredInt number)
	{
		return number.value ^ number.key;
	}

	public override string ToString()
	{
		return ((int)this).ToString();
	}

	public override bool Equals(object obj)
	{
		return obj is SecuredInt && (int)(SecuredInt)obj == (int)this;
	}

	public override int GetHashCode()
	{
		return ((int)this).GetHashCode();
	}
}

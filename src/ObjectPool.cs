using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A stack-backed pool. When empty, Pop refills it with count new items, so count must be above
/// zero for Pop to succeed.
/// </summary>
public class ObjectPool<T> where T : class
{
	public delegate T CreateFunc1();
	public delegate T CreateFunc2(string path);
	public delegate T CreateFunc3(Object obj);
	private Stack<T> pool;
	private CreateFunc1 createFunc1;
	private CreateFunc2 createFunc2;
	private CreateFunc3 createFunc3;
	
	public ObjectPool()
	{
		pool = new Stack<T>();
	}

	public ObjectPool(int count, CreateFunc1 func)
	{
		this.count = count;
		createFunc1 = func;
		pool = new Stack<T>(this.count);
		Init();
	}

	public ObjectPool(int count, string path, CreateFunc2 func)
	{
		this.count = count;
		this.path = path;
		createFunc2 = func;
		pool = new Stack<T>(this.count);
		Init();
	}

	public ObjectPool(int count, Object obj, CreateFunc3 func)
	{
		this.count = count;
		this.obj = obj;
		createFunc3 = func;
		pool = new Stack<T>(this.count);
		Init();
	}
	
	public int count { get; set; }
	public string path { get; set; }
	public Object obj { get; set; }

	public void Init()
	{
		// Only the first factory that was set is used; the default constructor sets none, so Init
		// adds nothing.
		for(int i = 0; i < count; i++)
			if(createFunc1 != null) pool.Push(createFunc1());
			else if(createFunc2 != null) pool.Push(createFunc2(path));
			else if(createFunc3 != null) pool.Push(createFunc3(obj));
	}
	
	public int Count
	{
		get
		{
			return pool.Count;
		}
	}
	
	public T Pop()
	{
		if(pool.Count <= 0)
		{
			Init();
		}
		return pool.Pop();
	}
	
	/// <summary>
	/// Pushing is not limited by count, and the same item can be pushed twice.
	/// </summary>
	public void Push(T obj)
	{
		pool.Push(obj);
	}
}

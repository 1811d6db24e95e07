/*
 * Base for a named value that subclasses persist. The constructor sets the default and then calls
 * Load. Setting v to a different value saves it and then notifies listeners. Assigning t directly
 * skips both saving and notifying; Pref's CloudLoad does this for its temporary copy.
 */
using System;
using UnityEngine;

public abstract class Persistant<T>
{
    public string name;
    public T t;

    protected Action<T> _onChange = delegate (T x) { };

	public Persistant(string name, T default_value)
    {
        this.name = name;
        this.t = default_value;
        Load();
    }

    public T v { get { return t; } set {
            if (this.t.Equals(value)) return;
            this.t = value;
            this.Save();
            onChange(t);
        } }

    public Action<T> onChange { get { return _onChange; } set {
            _onChange = value;
            _onChange(t);
        } }
    abstract public void Load();
    abstract public void Save();

    public void OnChange(Action<T> g)
    {
        var f = _onChange;
        this.onChange = (T x) => {
            f(x);
            g(x);
        };
    }
}

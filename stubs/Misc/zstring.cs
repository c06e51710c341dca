// Stand-in for GameFramework's zstring (a garbage-free string helper), not the real library: only what src/ calls. Backed by plain strings.
using System;

#pragma warning disable CS8981 // the library names its type in lower case

namespace GameFramework
{
    /// <summary>A string value; Block() marks a scope as the real one would, Intern() hands out the plain string.</summary>
    public sealed class zstring
    {
        readonly string value;
        zstring(string value) { this.value = value ?? ""; }

        sealed class Scope : IDisposable
        {
            public void Dispose() { }
        }
        public static IDisposable Block() { return new Scope(); }

        public static zstring Format(string format, zstring arg0) { return new zstring(string.Format(format, arg0?.value)); }
        public static zstring Format(string format, zstring arg0, zstring arg1) { return new zstring(string.Format(format, arg0?.value, arg1?.value)); }

        public static implicit operator zstring(string s) { return new zstring(s); }
        public static implicit operator zstring(int i) { return new zstring(i.ToString()); }

        public string Intern() { return string.Intern(value); }
        public override string ToString() { return value; }
    }
}

// A stand-in for SQL Server, not a product: turns the T-SQL spellings the programs send and MariaDB
// lacks into MariaDB SQL (TOP, [names], culture dates, ISNULL, GETDATE, SCOPE_IDENTITY, @@ROWCOUNT,
// EXEC with named arguments, DECLARE, sp_getapplock, select-list "alias = expr", OUTER APPLY over an
// aggregate). Work is done on tokens, so nothing inside string literals is touched.
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStandIn;

public enum T { Word, Num, Str, Ident, Var, Sym, Space }

public sealed record Tok(T Type, string Text)
{
  public bool Is(string word) => Type == T.Word && Text.Equals(word, StringComparison.OrdinalIgnoreCase);
  public bool IsSym(string s) => Type == T.Sym && Text == s;
  public bool IsName => Type is T.Word or T.Ident;
  public string Bare => Type == T.Ident ? Text[1..^1] : Text;
}

/// <summary>What the rewriter needs from the session it runs in.</summary>
public interface IRewriteContext
{
  string Database { get; }
  object ScopeIdentity { get; }
  long RowCount { get; }
  List<string> ProcParameters(string db, string proc);
  void AppLockTaken(string resourceLiteral, bool transactionOwned);
}

public static class TSqlRewriter
{
  static readonly Regex CultureDate = new(
    @"^(\d{1,2})/(\d{1,2})/(\d{4})(?:[ \u00A0\u202F]+(\d{1,2}):(\d{2})(?::(\d{2})(\.\d{1,7})?)?(?:[ \u00A0\u202F]*([AaPp])\.?[Mm]\.?)?)?$");

  public static List<Tok> Tokenize(string sql)
  {
    var list = new List<Tok>();
    int i = 0, n = sql.Length;
    while (i < n)
    {
      char c = sql[i], next = i + 1 < n ? sql[i + 1] : '\0';
      int s = i;
      if (char.IsWhiteSpace(c))
      {
        while (i < n && char.IsWhiteSpace(sql[i])) i++;
        list.Add(new(T.Space, sql[s..i]));
      }
      else if (c == '-' && next == '-')
      {
        while (i < n && sql[i] != '\n') i++;
        list.Add(new(T.Space, " "));
      }
      else if (c == '/' && next == '*')
      {
        int e = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
        i = e < 0 ? n : e + 2;
        list.Add(new(T.Space, " "));
      }
      else if (c == '\'' || (c is 'N' or 'n' && next == '\''))
      {
        if (c != '\'') s = ++i;
        i = Quoted(sql, i, '\'');
        list.Add(new(T.Str, DateLiteral(sql[s..i])));
      }
      else if (c == '[')
      {
        int e = i + 1;
        var sb = new StringBuilder();
        while (e < n && !(sql[e] == ']' && (e + 1 >= n || sql[e + 1] != ']'))) { sb.Append(sql[e]); e += sql[e] == ']' ? 2 : 1; }
        i = Math.Min(n, e + 1);
        list.Add(new(T.Ident, "`" + sb.ToString().Replace("`", "``") + "`"));
      }
      else if (c is '`' or '"')
      {
        i = Quoted(sql, i, c);
        list.Add(new(T.Ident, sql[s..i]));
      }
      else if (c == '@')
      {
        i++;
        while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '@' or '$' or '#')) i++;
        list.Add(new(T.Var, sql[s..i]));
      }
      else if (char.IsLetter(c) || c is '_' or '#')
      {
        while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] is '_' or '$' or '#')) i++;
        list.Add(new(T.Word, sql[s..i]));
      }
      else if (char.IsDigit(c) || (c == '.' && char.IsDigit(next)))
      {
        while (i < n && (char.IsLetterOrDigit(sql[i]) || sql[i] == '.')) i++;
        list.Add(new(T.Num, sql[s..i]));
      }
      else
      {
        i++;
        list.Add(new(T.Sym, c.ToString()));
      }
    }
    return list;
  }

  static int Quoted(string sql, int i, char q)
  {
    i++;
    while (i < sql.Length)
    {
      if (sql[i] == q) { if (i + 1 < sql.Length && sql[i + 1] == q) i += 2; else return i + 1; }
      else i++;
    }
    return i;
  }

  /// <summary>'12/18/2026 11:05:00 AM' (DateTime.ToString() under en-US or the invariant culture) to ISO.</summary>
  static string DateLiteral(string literal)
  {
    var m = CultureDate.Match(literal[1..^1]);
    if (!m.Success) return literal;
    // Here the month always comes first, while SQL Server orders these parts by its DATEFORMAT
    // setting. The day is only checked against 1 to 31, so a date such as 2/30 passes on to
    // MariaDB, where SQL Server would reject it.
    int month = int.Parse(m.Groups[1].Value), day = int.Parse(m.Groups[2].Value);
    if (month is < 1 or > 12 || day is < 1 or > 31) return literal;
    var iso = $"{m.Groups[3].Value}-{month:00}-{day:00}";
    if (m.Groups[4].Success)
    {
      int hour = int.Parse(m.Groups[4].Value);
      if (m.Groups[8].Success) hour = hour % 12 + (char.ToUpper(m.Groups[8].Value[0]) == 'P' ? 12 : 0);
      iso += $" {hour:00}:{m.Groups[5].Value}:{(m.Groups[6].Success ? m.Groups[6].Value : "00")}{m.Groups[7].Value}";
    }
    return "'" + iso + "'";
  }

  static int NextSig(List<Tok> t, int i)
  {
    i++;
    while (i < t.Count && t[i].Type == T.Space) i++;
    return i;
  }

  static bool SigIs(List<Tok> t, int i, Func<Tok, bool> test) { int j = NextSig(t, i); return j < t.Count && test(t[j]); }

  public static string Text(IEnumerable<Tok> toks) => string.Concat(toks.Select(t => t.Text));

  /// <summary>Splits a batch into statements: at ';' outside BEGIN..END and CASE..END, and before a
  /// "SELECT SCOPE_IDENTITY()" that follows a statement without a separator.</summary>
  public static List<List<Tok>> Split(string sql)
  {
    var toks = Tokenize(sql);
    var result = new List<List<Tok>>();
    var cur = new List<Tok>();
    int block = 0;
    string prevWord = "";
    for (int i = 0; i < toks.Count; i++)
    {
      var t = toks[i];
      if (t.Type == T.Word)
      {
        if (t.Is("BEGIN") && !SigIs(toks, i, x => x.Is("TRAN") || x.Is("TRANSACTION") || x.Is("WORK") || x.IsSym(";"))) block++;
        else if (t.Is("CASE") && !prevWord.Equals("END", StringComparison.OrdinalIgnoreCase)) block++;
        else if (t.Is("END") && !SigIs(toks, i, x => x.Is("IF") || x.Is("WHILE") || x.Is("LOOP") || x.Is("REPEAT"))) block = Math.Max(0, block - 1);
        else if (t.Is("SELECT") && block == 0 && SigIs(toks, i, x => x.Is("SCOPE_IDENTITY")) && cur.Any(x => x.Type != T.Space))
        {
          result.Add(cur);
          cur = new List<Tok>();
        }
        prevWord = t.Text;
      }
      if (t.IsSym(";") && block == 0)
      {
        if (cur.Any(x => x.Type != T.Space)) result.Add(cur);
        cur = new List<Tok>();
        continue;
      }
      cur.Add(t);
    }
    if (cur.Any(x => x.Type != T.Space)) result.Add(cur);
    return result;
  }

  /// <summary>One statement in MariaDB's dialect, or "" when nothing needs to run.</summary>
  public static string Rewrite(List<Tok> toks, IRewriteContext ctx)
  {
    toks = new List<Tok>(toks);
    for (int i = 0; i < toks.Count; i++)
    {
      var t = toks[i];
      if (t.Is("ISNULL") && SigIs(toks, i, x => x.IsSym("("))) toks[i] = t with { Text = "IFNULL" };
      else if (t.Is("GETDATE") && SigIs(toks, i, x => x.IsSym("("))) toks[i] = t with { Text = "NOW" };
      else if (t.Is("SCOPE_IDENTITY") && SigIs(toks, i, x => x.IsSym("(")))
      {
        int open = NextSig(toks, i), close = NextSig(toks, open);
        for (int k = i + 1; k <= close && k < toks.Count; k++) toks[k] = new(T.Space, "");
        toks[i] = new(T.Sym, $"CAST({ctx.ScopeIdentity ?? "NULL"} AS DECIMAL(38,0))");
      }
      else if (t.Type == T.Var && t.Text.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase)) toks[i] = new(T.Num, ctx.RowCount.ToString());
    }
    int first = NextSig(toks, -1);
    if (first >= toks.Count) return "";
    if (toks[first].Is("EXEC") || toks[first].Is("EXECUTE")) return Exec(toks, NextSig(toks, first), ctx);
    if (toks[first].Is("DECLARE")) return Declare(toks, NextSig(toks, first));
    if (toks[first].IsName)
    {
      // A procedure called by name alone, with named arguments: "REF.Proc @a = 1, @b = 2".
      int j = first;
      while (SigIs(toks, j, x => x.IsSym(".")) && SigIs(toks, NextSig(toks, j), x => x.IsName)) j = NextSig(toks, NextSig(toks, j));
      int v = NextSig(toks, j);
      if (v < toks.Count && toks[v].Type == T.Var && SigIs(toks, v, x => x.IsSym("="))) return Exec(toks, first, ctx);
    }
    OuterApply(toks);
    Top(toks);
    SelectAliases(toks);
    return Text(toks);
  }

  static string Declare(List<Tok> toks, int i)
  {
    var sets = new List<string>();
    foreach (var part in SplitTop(toks, i, toks.Count))
    {
      int v = NextSig(part, -1);
      if (v >= part.Count || part[v].Type != T.Var) continue;
      int eq = part.FindIndex(v, x => x.IsSym("="));
      // Each DECLARE becomes a MariaDB user variable with no declared type, which keeps its value
      // for the rest of the session. A SQL Server variable is typed and ends with its batch.
      sets.Add($"{part[v].Text} = {(eq < 0 ? "NULL" : Text(part.Skip(eq + 1)).Trim())}");
    }
    return sets.Count == 0 ? "" : "SET " + string.Join(", ", sets);
  }

  /// <summary>Token ranges between commas outside parentheses.</summary>
  static List<List<Tok>> SplitTop(List<Tok> toks, int from, int to)
  {
    var parts = new List<List<Tok>> { new() };
    int depth = 0;
    for (int i = from; i < to; i++)
    {
      if (toks[i].IsSym("(")) depth++;
      if (toks[i].IsSym(")")) depth--;
      if (toks[i].IsSym(",") && depth == 0) parts.Add(new());
      else parts[^1].Add(toks[i]);
    }
    return parts;
  }

  /// <summary>EXEC [@r =] name [@p =] v, ...: CALL db.proc(positional arguments), missing ones NULL;
  /// sys.sp_getapplock becomes GET_LOCK (0 granted, -1 not).</summary>
  static string Exec(List<Tok> toks, int i, IRewriteContext ctx)
  {
    string ret = null;
    if (i < toks.Count && toks[i].Type == T.Var && SigIs(toks, i, x => x.IsSym("=")))
    {
      ret = toks[i].Text;
      i = NextSig(toks, NextSig(toks, i));
    }
    var parts = new List<string>();
    while (i < toks.Count && toks[i].IsName)
    {
      parts.Add(toks[i].Bare);
      if (!SigIs(toks, i, x => x.IsSym("."))) { i++; break; }
      i = NextSig(toks, NextSig(toks, i));
    }
    if (parts.Count == 0) throw new InvalidOperationException("EXEC without a procedure name");
    string proc = parts[^1];
    string schema = parts.Count > 1 ? parts[^2] : "dbo";
    string db = schema.Equals("dbo", StringComparison.OrdinalIgnoreCase) ? (parts.Count > 2 ? parts[^3] : ctx.Database) : schema;

    var named = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    var positional = new List<string>();
    foreach (var arg in SplitTop(toks, i, toks.Count))
    {
      int a = NextSig(arg, -1);
      if (a >= arg.Count) continue;
      var rest = arg.Where(x => !(x.Is("OUTPUT") || x.Is("OUT"))).ToList();
      if (arg[a].Type == T.Var && SigIs(arg, a, x => x.IsSym("=")))
        named[arg[a].Text.TrimStart('@')] = Text(rest.Skip(rest.IndexOf(arg[NextSig(arg, a)]) + 1)).Trim();
      else positional.Add(Text(rest).Trim());
    }

    if (proc.Equals("sp_getapplock", StringComparison.OrdinalIgnoreCase))
    {
      string resource = named.GetValueOrDefault("Resource", positional.ElementAtOrDefault(0));
      string timeout = named.GetValueOrDefault("LockTimeout", "-1");
      string owner = named.GetValueOrDefault("LockOwner", "'Transaction'");
      ctx.AppLockTaken(resource, !owner.Trim('\'').Equals("Session", StringComparison.OrdinalIgnoreCase));
      // Only 0 (granted) or -1 comes back here. SQL Server's sp_getapplock also returns 1 when the
      // lock is granted after a wait, and -2, -3 or -999 for a cancel, a deadlock or an error.
      // GET_LOCK takes seconds, so the millisecond timeout is divided by 1000.
      string take = $"CASE GET_LOCK({resource}, IF({timeout} < 0, -1, {timeout} / 1000)) WHEN 1 THEN 0 ELSE -1 END";
      return ret == null ? "DO " + take : $"SET {ret} = {take}";
    }

    var names = ctx.ProcParameters(db, proc);
    var args = new List<string>();
    for (int k = 0; k < names.Count; k++)
      args.Add(named.TryGetValue(names[k], out var v) ? v : k < positional.Count ? positional[k] : "NULL");
    foreach (var name in named.Keys)
      if (names.Count > 0 && !names.Contains(name, StringComparer.OrdinalIgnoreCase))
        throw new InvalidOperationException($"Procedure or function '{proc}' has no parameter named '@{name}'.");
    if (names.Count == 0) args.AddRange(positional);
    return $"CALL `{db}`.`{proc}`({string.Join(", ", args)})";
  }

  /// <summary>SELECT TOP n / TOP (n) to LIMIT n at the end of the same query level.</summary>
  static void Top(List<Tok> toks)
  {
    for (int i = toks.Count - 1; i >= 0; i--)
    {
      if (!toks[i].Is("SELECT")) continue;
      int j = NextSig(toks, i);
      if (j < toks.Count && (toks[j].Is("DISTINCT") || toks[j].Is("ALL"))) j = NextSig(toks, j);
      if (j >= toks.Count || !toks[j].Is("TOP")) continue;
      int k = NextSig(toks, j), end = k;
      string limit;
      if (k < toks.Count && toks[k].IsSym("("))
      {
        end = Close(toks, k);
        limit = Text(toks.Skip(k + 1).Take(end - k - 1)).Trim();
      }
      else limit = toks[k].Text;
      for (int x = j; x <= end; x++) toks[x] = new(T.Space, x == j ? " " : "");
      int depth = 0, at = end + 1;
      for (; at < toks.Count; at++)
      {
        if (toks[at].IsSym("(")) depth++;
        else if (toks[at].IsSym(")") && depth-- == 0) break;
        else if (toks[at].IsSym(";") && depth == 0) break;
      }
      toks.Insert(at, new(T.Sym, $" LIMIT {limit} "));
    }
  }

  static int Close(List<Tok> toks, int open)
  {
    int depth = 0;
    for (int i = open; i < toks.Count; i++)
    {
      if (toks[i].IsSym("(")) depth++;
      else if (toks[i].IsSym(")") && --depth == 0) return i;
    }
    return toks.Count - 1;
  }

  /// <summary>Select-list items of the T-SQL form "Name = expr" to "expr AS Name".</summary>
  static void SelectAliases(List<Tok> toks)
  {
    for (int i = toks.Count - 1; i >= 0; i--)
    {
      if (!toks[i].Is("SELECT")) continue;
      int p = NextSig(toks, i);
      if (p < toks.Count && (toks[p].Is("DISTINCT") || toks[p].Is("ALL"))) p = NextSig(toks, p);
      var items = new List<(int start, int end)>();
      int depth = 0, start = p, at = p;
      for (; at < toks.Count; at++)
      {
        var t = toks[at];
        if (t.IsSym("(")) depth++;
        else if (t.IsSym(")") && depth-- == 0) break;
        else if (depth == 0 && (t.IsSym(";") || t.Is("FROM") || t.Is("INTO") || t.Is("UNION"))) break;
        else if (depth == 0 && t.IsSym(",")) { items.Add((start, at)); start = at + 1; }
      }
      items.Add((start, at));
      for (int n = items.Count - 1; n >= 0; n--)
      {
        var (s, e) = items[n];
        int name = NextSig(toks, s - 1), eq = NextSig(toks, name);
        if (name >= e || !toks[name].IsName || eq >= e || !toks[eq].IsSym("=") || toks[name].Is("CASE")) continue;
        var alias = toks[name];
        toks[name] = new(T.Space, "");
        toks[eq] = new(T.Space, "");
        toks.Insert(e, new(T.Sym, " AS " + alias.Text + " "));
      }
    }
  }

  /// <summary>"OUTER APPLY (SELECT agg AS c, ... FROM ...) a" (one row per outer row, as an aggregate
  /// without GROUP BY gives): each a.c becomes a correlated scalar subquery. A derived table inside
  /// the FROM is inlined, since MariaDB resolves no outer columns inside a derived table.</summary>
  static void OuterApply(List<Tok> toks)
  {
    for (int i = 0; i < toks.Count; i++)
    {
      if (!toks[i].Is("OUTER") || !SigIs(toks, i, x => x.Is("APPLY"))) continue;
      int open = NextSig(toks, NextSig(toks, i));
      if (open >= toks.Count || !toks[open].IsSym("(")) continue;
      int close = Close(toks, open), aliasAt = NextSig(toks, close);
      if (aliasAt >= toks.Count) continue;
      string alias = toks[aliasAt].Bare;
      var (items, from) = SelectParts(toks.GetRange(open + 1, close - open - 1));
      if (items == null) continue;
      // FROM (SELECT ... FROM rest) x  ->  FROM rest, with x.col replaced by the inner expressions.
      int d = NextSig(from, -1);
      if (d < from.Count && from[d].IsSym("("))
      {
        int dc = Close(from, d), da = NextSig(from, dc);
        var (innerItems, innerFrom) = SelectParts(from.GetRange(d + 1, dc - d - 1));
        if (innerItems != null && da < from.Count && NextSig(from, da) >= from.Count)
        {
          var map = innerItems.ToDictionary(x => x.name, x => "(" + Text(x.expr).Trim() + ")", StringComparer.OrdinalIgnoreCase);
          items = items.Select(x => (x.name, Qualified(x.expr, from[da].Bare, map))).ToList();
          from = innerFrom;
        }
      }
      var columns = items.ToDictionary(x => x.name, x => "(SELECT " + Text(x.expr).Trim() + " FROM " + Text(from).Trim() + ")", StringComparer.OrdinalIgnoreCase);
      for (int k = i; k <= aliasAt; k++) toks[k] = new(T.Space, k == i ? " " : "");
      var replaced = Qualified(toks, alias, columns);
      toks.Clear();
      toks.AddRange(replaced);
    }
  }

  /// <summary>alias.column tokens replaced by text from the map.</summary>
  static List<Tok> Qualified(List<Tok> toks, string alias, Dictionary<string, string> map)
  {
    var result = new List<Tok>();
    for (int i = 0; i < toks.Count; i++)
    {
      if (toks[i].IsName && toks[i].Bare.Equals(alias, StringComparison.OrdinalIgnoreCase)
          && i + 2 < toks.Count && toks[i + 1].IsSym(".") && toks[i + 2].IsName && map.TryGetValue(toks[i + 2].Bare, out var text))
      {
        // A bare reference in a select list keeps its column name.
        bool item = result.LastOrDefault(x => x.Type != T.Space) is { } before && (before.Is("SELECT") || before.IsSym(","))
          && (NextSig(toks, i + 2) is var after && (after >= toks.Count || toks[after].IsSym(",") || toks[after].Is("FROM")));
        result.Add(new(T.Sym, item ? text + " AS " + toks[i + 2].Text : text));
        i += 2;
      }
      else result.Add(toks[i]);
    }
    return result;
  }

  /// <summary>"SELECT expr AS name, ... FROM rest": the named items and the tokens after FROM.</summary>
  static (List<(string name, List<Tok> expr)>, List<Tok>) SelectParts(List<Tok> q)
  {
    int s = NextSig(q, -1);
    if (s >= q.Count || !q[s].Is("SELECT")) return (null, null);
    int depth = 0, f = s + 1;
    for (; f < q.Count; f++)
    {
      if (q[f].IsSym("(")) depth++;
      else if (q[f].IsSym(")")) depth--;
      else if (depth == 0 && q[f].Is("FROM")) break;
    }
    if (f >= q.Count) return (null, null);
    var items = new List<(string, List<Tok>)>();
    foreach (var item in SplitTop(q, s + 1, f))
    {
      var sig = item.Where(x => x.Type != T.Space).ToList();
      if (sig.Count >= 3 && sig[^2].Is("AS")) items.Add((sig[^1].Bare, item.GetRange(0, item.LastIndexOf(sig[^2]))));
      else if (sig.Count > 0 && sig[^1].IsName) items.Add((sig[^1].Bare, item));
      else return (null, null);
    }
    return (items, q.GetRange(f + 1, q.Count - f - 1));
  }
}

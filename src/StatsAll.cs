// Named by a using in three beat 'em up files; nothing is declared in it.
namespace StatsAll { }

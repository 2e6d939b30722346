// Stand-in for the SmartLocalization plug-in: src names the namespace in a using, but calls nothing of it.
namespace SmartLocalization {
}

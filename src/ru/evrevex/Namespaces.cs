// Namespaces that the game's files import but that hold none of its classes here.
namespace ru.evrevex.spades.core { }
namespace ru.evrevex.spades.callbacks { }
namespace ru.evrevex.spades.library.bots { }
namespace ru.evrevex.spades.views { }
namespace ru.evrevex.mvc.components { }
namespace ru.evrevex.plugins.common { }
namespace ru.evrevex.providers.payment { }
namespace ru.evrevex.providers.assetsmanager { }
namespace ru.evrevex.translate { }

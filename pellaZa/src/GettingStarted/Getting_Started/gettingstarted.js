// Script shared by the getting-started pages. The hosting view (HtmlViewBase) is the page's
// window.external: the page tells it the name of its page object and that it has loaded, and
// the view calls back into the page through the $DotNet* functions below, which build a call
// (method name and arguments) step by step and then run it on the page object.

var $DotNetContexts = {};
var $DotNetNextId = 1;

function $DotNetCreateContext(pageVar, method) {
   var id = $DotNetNextId++;
   $DotNetContexts[id] = { target: window[pageVar], method: method, args: [] };
   return id;
}

function $DotNetAddScalarParams(id) {
   var ctx = $DotNetContexts[id];
   for (var i = 1; i < arguments.length; i++) {
      ctx.args.push(arguments[i]);
   }
}

function $DotNetAddListParam(id) {
   var list = [];
   for (var i = 1; i < arguments.length; i++) {
      list.push(arguments[i]);
   }
   $DotNetContexts[id].args.push(list);
}

// Arguments after the id are key, value, key, value...
function $DotNetAddHashParam(id) {
   var hash = {};
   for (var i = 1; i + 1 < arguments.length; i += 2) {
      hash[arguments[i]] = arguments[i + 1];
   }
   $DotNetContexts[id].args.push(hash);
}

function $DotNetExecContext(id) {
   var ctx = $DotNetContexts[id];
   delete $DotNetContexts[id];
   var fn = ctx.target[ctx.method];
   return fn.apply(ctx.target, ctx.args);
}

// The page object: its commands are the elements carrying a "command" attribute.
function GettingStartedPage() {
   this.disabled = {};
}

// Called by the view with the names of the commands that do not apply now; every other
// command is enabled.
GettingStartedPage.prototype.disabledMethodsChange = function (names) {
   this.disabled = {};
   for (var i = 0; i < names.length; i++) {
      this.disabled[names[i]] = true;
   }
   var all = document.getElementsByTagName("a");
   for (var j = 0; j < all.length; j++) {
      var command = all[j].getAttribute("command");
      if (command) {
         all[j].className = this.disabled[command] ? "task disabled" : "task";
      }
   }
   return true;
};

GettingStartedPage.prototype.enabled = function (command) {
   return !this.disabled[command];
};

var gsPage = new GettingStartedPage();

// A disabled command's link does nothing.
function gsClick(link) {
   return gsPage.enabled(link.getAttribute("command"));
}

// Tells the view the page object's name and that the page has loaded; loadedMethod is the
// view's "<Kind>HtmlLoaded" callback, run as a function of window.external.
function gsLoaded(loadedMethod) {
   window.external.JavaScriptLoaded("gsPage");
   loadedMethod();
}

{"switch": "1", "arr": {
    "bannermainmenu": {"id": "1", "switch": "0", "sdkindex": "1", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervalmainmenushow": {"id": "2", "switch": "1", "sdkindex": "2", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervaldailyloginrewardget": {"id": "3", "switch": "1", "sdkindex": "101", "resurl": "http://127.0.0.1:8093/blank.png", "jumpurl": "", "appid": "wxappid0001", "miniid": "gh_mini0001", "miniurl": "pages/index"},
    "intervallotterybtnclick": {"id": "4", "switch": "1", "sdkindex": "1", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervalselectlevelshow": {"id": "5", "switch": "1", "sdkindex": "102", "resurl": "http://127.0.0.1:8093/blank.png", "jumpurl": "http://127.0.0.1:8093/game.html", "appid": "", "miniid": "", "miniurl": ""},
    "intervalscoreshow": {"id": "6", "switch": "1", "sdkindex": "1", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervalpausegamebtnclick": {"id": "7", "switch": "1", "sdkindex": "2", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervalselectheroshow": {"id": "8", "switch": "1", "sdkindex": "101", "resurl": "http://127.0.0.1:8093/blank.png", "jumpurl": "http://127.0.0.1:8093/game.html", "appid": "", "miniid": "", "miniurl": ""},
    "intervalskillupgradebtnclick": {"id": "9", "switch": "1", "sdkindex": "1", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervalbuyequipbtnclick": {"id": "10", "switch": "1", "sdkindex": "2", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""},
    "intervalequipupgradebtnclick": {"id": "11", "switch": "1", "sdkindex": "1", "resurl": "", "jumpurl": "", "appid": "", "miniid": "", "miniurl": ""}
}}

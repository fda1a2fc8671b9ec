// 4399登录后服务器返回的游戏账号和密码，与 LoginDataSDK 同一结构
global using LoginData4399 = LoginDataSDK;
